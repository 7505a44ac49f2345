/*
 * Defines the cursor abilities, each advanced one level per Upgrade call until its switch runs out
 * of cases, after which further calls do nothing. Some change the CursorController directly (the
 * forbid-split chance, the attack radius). Others subscribe to its OnAttackApplied event on their
 * first level and then, on each click, roll a probability to spawn a prefab at the mouse position:
 * a slowing area, a stab ball or a whirlpool. The circling attack points are instead instantiated
 * up to three times and rearranged evenly around the cursor. Prefabs are loaded from Resources by
 * path, in the constructors or, for the slowing area, on each spawn.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CursorAbility_CircleAttackPonit : CursorAbility
{
    /// <summary>
    /// Count of attack points created so far; equals attackPoints.Count and never exceeds 3.
    /// </summary>
    private int pointNum;
    private List<GameObject> attackPoints;
    private float circleRadius;
    private float attackRangeRadius;
    private float rotateAngleSpeed;

    private GameObject attackPointPrefab;
    private string attackPointPrefabPath = "Prefabs/CircleAttackPonit";

    

    public CursorAbility_CircleAttackPonit()
    {
        currentLevel = 0;
        maxLevel = 5;

        pointNum = 0;
        // The capacity of 3 matches the cap checked in CreateAttackPoint.
        attackPoints = new List<GameObject>(3);
        circleRadius = 2f;
        // Zero until level 2; points created earlier receive this value and are refreshed through
        // ReloadData when it changes.
        attackRangeRadius = 0f;
        rotateAngleSpeed = 90f;

        // Loaded once per ability instance; a failed load is only logged, leaving
        // attackPointPrefab null for later Instantiate calls.
        attackPointPrefab = Resources.Load<GameObject>(attackPointPrefabPath);

        if (attackPointPrefab == null)
        {
            Debug.LogError("Load AttackPoint Prefab Failed");
        }

        LoadAbilityImage("CircleAttackPonit");
    }
    public override void Upgrade(CursorController cursorController)
    {
        switch (currentLevel)
        {
            case 0:
                // Levels 1, 3 and 5 add a point; levels 2 and 4 widen every existing point's hit
                // radius.
                CreateAttackPoint();
                currentLevel++;
                Debug.Log("CircleAttackPonit Level 1");
                break;
            case 1:
                attackRangeRadius = 0.2f;
                // Points already in the scene keep their old radius unless pushed again here.
                ReloadData();
                currentLevel++;
                Debug.Log("CircleAttackPonit Level 2");
                break;
            case 2:
                CreateAttackPoint();
                currentLevel++;
                Debug.Log("CircleAttackPonit Level 3");
                break;
            case 3:
                attackRangeRadius = 0.4f;
                ReloadData();
                currentLevel++;
                Debug.Log("CircleAttackPonit Level 4");
                break;
            case 4:
                CreateAttackPoint();
                currentLevel++;
                Debug.Log("CircleAttackPonit Level 5");
                break;

            default:
                break;
        }
    }
    
    private void CreateAttackPoint()
    {
        // Past three points nothing new is spawned, but the loop below still re-spaces the
        // existing ones.
        if (pointNum < 3)
        {
            GameObject point = GameObject.Instantiate(attackPointPrefab);
            // New points take the current attackRangeRadius, so the level-3 point starts at 0.2
            // like its siblings.
            InitAttackPointData(point.GetComponent<CircleAttackPointController>());
            attackPoints.Add(point);
            pointNum++;
        }
        // Points are placed around the current mouse position in world space.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 attackPosition = new Vector2(pos.x, pos.y);
        for (int i = 0; i < pointNum; i++)
        {
            // Even spacing: with three points the angles are 0, 2π/3 and 4π/3, giving offsets (2,
            // 0), (-1, 1.73) and (-1, -1.73) from the cursor at circleRadius 2.
            float angle = (2 * Mathf.PI / pointNum) * i;

            float x = circleRadius * Mathf.Cos(angle);
            float y = circleRadius * Mathf.Sin(angle);

            attackPoints[i].transform.position = attackPosition + new Vector2(x, y);
            // Called for every point after its new position is set, because adding a point changes
            // every existing point's angle.
            attackPoints[i].GetComponent<CircleAttackPointController>().CalculateDirection();
        }
    }
    
    private void InitAttackPointData(CircleAttackPointController attackPoint)
    {
        // Copies the ability's settings onto a point's controller; used both at creation and on
        // reload.
        attackPoint.circleRadius = circleRadius;
        attackPoint.SetAttackRadius(attackRangeRadius);
        attackPoint.rotateAngleSpeed = rotateAngleSpeed;
    }
    private void ReloadData()
    {
        foreach (GameObject point in attackPoints)
        {
            InitAttackPointData(point.GetComponent<CircleAttackPointController>());
        }
    }
    
}

public class CursorAbility_ForbidSplit : CursorAbility
{
    public CursorAbility_ForbidSplit()
    {
        currentLevel = 0;
        maxLevel = 3;

        LoadAbilityImage("ForbidSplit");
    }
    public override void Upgrade(CursorController cursorController)
    {
        // Each level overwrites the controller's chance outright: 0.1, 0.15, then 0.2.
        switch (currentLevel)
        {
            case 0:
                // The chance is read by CursorController.ApplyAttack for every bubble it hits.
                cursorController.forbidSpiltProbability = 0.1f;
                currentLevel++;
                Debug.Log("Forbid Split Level 1");
                break;
            case 1:
                cursorController.forbidSpiltProbability = 0.15f;
                currentLevel++;
                Debug.Log("Forbid Split Level 2");
                break;
            case 2:
                cursorController.forbidSpiltProbability = 0.2f;
                currentLevel++;
                Debug.Log("Forbid Split Level 3");
                break;
            default:
                break;
        }
    }
}

public class CursorAbility_RangUp : CursorAbility
{
    public CursorAbility_RangUp()
    {
        currentLevel = 0;
        maxLevel = 3;

        LoadAbilityImage("RangUp");
    }
    public override void Upgrade(CursorController cursorController)
    {
        // Sets the cursor radius (and scale) to 0.4, 0.8 and 1.0 at levels 1 to 3; these are
        // absolute values, not increments on the starting 0.2.
        switch (currentLevel)
        {
            case 0:
                cursorController.SetAttackRangeRadius(0.4f);
                currentLevel++;
                Debug.Log("Rang Up Level 1");
                break;
            case 1:
                cursorController.SetAttackRangeRadius(0.8f);
                currentLevel++;
                Debug.Log("Rang Up Level 2");
                break;
            case 2:
                cursorController.SetAttackRangeRadius(1.0f);
                currentLevel++;
                Debug.Log("Rang Up Level 3");
                break;
            default:
                break;
        }
    }
}

public class CursorAbility_SpeedDown : CursorAbility
{
    /// <summary>
    /// Points at the most recently constructed SpeedDown ability; SpeedDownArea reads its Radius
    /// and decreaseSpeed from here when each area starts.
    /// </summary>
    public static CursorAbility_SpeedDown instance;
    public List<BubbleBase> list;
    private CursorController cursorController;
    private float duration;               
    private float triggerProbability;

    public float Radius;
    /// <summary>
    /// Fraction removed from a bubble's speed on entering an area: 0.15 turns speed 2 into 1.7.
    /// </summary>
    public float decreaseSpeed;

    public CursorAbility_SpeedDown()
    {
        list = new List<BubbleBase>();
        instance = this;

        currentLevel = 0;
        maxLevel = 5;

        // A separate 0.1 roll per click; level 3 doubles it to 0.2.
        triggerProbability = 0.1f;
        duration = 3.0f;

        decreaseSpeed = 0.15f;
        Radius = 0.6f;

        LoadAbilityImage("SpeedDown");
    }

    public override void Upgrade(CursorController cursorController)
    {
        switch (currentLevel)
        {
            case 0:
                // Only level 1 subscribes; later levels change values read when the next area
                // spawns or, for duration, when Place schedules its destroy.
                RegisterEvent(cursorController);
                currentLevel++;
                Debug.Log("Speed Down Level 1");
                break;
            case 1:
                currentLevel++;
                Radius = 1.2f;
                duration = 4;
                Debug.Log("Speed Down Level 2");
                break;
            case 2:
                currentLevel++;
                triggerProbability = 0.20f;
                Debug.Log("Speed Down Level 3");
                break;
            case 3:
                currentLevel++;
                duration = 5;
                decreaseSpeed = 0.3f;
                Debug.Log("Speed Down Level 4");
                break;
            case 4:
                currentLevel++;
                decreaseSpeed = 0.4f;
                Debug.Log("Speed Down Level 5");
                break;

            default:
                break;
        }
    }

    private void RegisterEvent(CursorController cursor)
    {
        cursorController = cursor;
        cursorController.OnAttackApplied += HandleSpeedDownApplied;
    }

    private void HandleSpeedDownApplied()
    {
        if (currentLevel > 0)
        {
            if (Random.Range(0f, 1f) < triggerProbability)
            {
                Place();
            }
        }
    }

    void Place()
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/SpeedDownArea");
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Spawns the area at the mouse on the z = 0 plane and schedules its removal duration
        // seconds later, e.g. 3 s at level 1 and 5 s from level 4.
        Object.Destroy(Object.Instantiate(prefab, new Vector3(pos.x, pos.y, 0), Quaternion.identity), duration);
    }
}

public class CursorAbility_StabBall : CursorAbility
{
    private CursorController cursorController;

    private float triggerProbability;
    private float radius;
    private float attackInterval;
    private float duration;

    private GameObject stabBallPrefab;
    private string stabBallPrefabPath = "Prefabs/StabBall";

    public CursorAbility_StabBall()
    {
        currentLevel = 0;
        maxLevel = 4;

        // Starting values: 5% chance, radius 2, a kill sweep every 0.5 s, 3 s lifetime;
        // attackInterval never changes with level.
        triggerProbability = 0.05f;
        radius = 2f;
        attackInterval = 0.5f;
        duration = 3f;

        stabBallPrefab = Resources.Load<GameObject>(stabBallPrefabPath);
        if (stabBallPrefab == null)
        {
            Debug.LogError("Load StabBall Prefab Failed");
        }

        LoadAbilityImage("StabBall");
    }

    public override void Upgrade(CursorController cursorController)
    {
        // Four levels: subscribe, longer life (5 s), higher chance (0.1), wider ball (3).
        switch (currentLevel)
        {
            case 0:
                ActivateAbility(cursorController);
                currentLevel++;
                Debug.Log("StabBall Level 1");
                break;
            case 1:
                duration = 5;
                currentLevel++;
                Debug.Log("StabBall Level 2");
                break;
            case 2:
                triggerProbability = 0.1f;
                currentLevel++;
                Debug.Log("StabBall Level 3");
                break;
            case 3:
                radius = 3f;
                currentLevel++;
                Debug.Log("StabBall Level 4");
                break;

            default:
                break;
        }
    }

    private void ActivateAbility(CursorController cursor)
    {
        cursorController = cursor;
        cursorController.OnAttackApplied += CreateStabBall;
    }
    private void CreateStabBall()
    {
        // Rolled once per click; at level 1 about one click in twenty spawns a ball.
        if (Random.Range(0f, 1f) < triggerProbability)
        {
            GameObject stabBall = GameObject.Instantiate(stabBallPrefab);
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 position = new Vector2(pos.x, pos.y);
            stabBall.transform.position = position;
            StabBallController controller = stabBall.GetComponent<StabBallController>();
            // Fields are set right after Instantiate, before the new object's Start runs, so
            // StabBallController's Start already sees this radius when it sizes itself.
            controller.stabBallRadius = radius;
            controller.attackInterval = attackInterval;
            controller.duration = duration;
        }
    }

    private void OnDestroy()
    {
        // Guards the unsubscribe for an ability that never reached level 1 and so never
        // subscribed.
        if (cursorController != null)
        {
            cursorController.OnAttackApplied -= CreateStabBall;
        }
    }
}

public class CursorAbility_Whirlpool : CursorAbility
{
    private CursorController cursorController;

    private float triggerProbability;
    private float radius;
    private float force;
    private float duration;

    private GameObject whirlpoolPrefab;
    private string whirlpoolPrefabPath = "Prefabs/Whirlpool";

    public CursorAbility_Whirlpool()
    {
        currentLevel = 0;
        maxLevel = 4;

        // Starting values: 10% chance per click, radius 2, pull force 1, 3 s lifetime.
        triggerProbability = 0.1f;
        radius = 2f;
        force = 1f;
        duration = 3f;

        whirlpoolPrefab = Resources.Load<GameObject>(whirlpoolPrefabPath);
        if(whirlpoolPrefab == null)
        {
            Debug.LogError("Load Whirlpool Prefab Failed");
        }

        LoadAbilityImage("Whirlpool");
    }

    public override void Upgrade(CursorController cursorController)
    {
        // Level 2 raises radius and duration together; force stays at 1 at every level.
        switch (currentLevel)
        {
            case 0:
                ActivateAbility(cursorController);
                currentLevel++;
                Debug.Log("Whirlpool Level 1");
                break;
            case 1:
                radius = 3f;
                duration = 8f;
                currentLevel++;
                Debug.Log("Whirlpool Level 2");
                break;
            case 2:
                duration = 12f;
                currentLevel++;
                Debug.Log("Whirlpool Level 3");
                break;
            case 3:
                triggerProbability = 0.2f;
                currentLevel++;
                Debug.Log("Whirlpool Level 4");
                break;

            default:
                break;
        }
    }

    private void ActivateAbility(CursorController cursor)
    {
        cursorController = cursor;
        cursorController.OnAttackApplied += CreateWhirlpool;
    }
    private void CreateWhirlpool()
    {
        if (cursorController == null)
        {
            return;
        }
        if (Random.Range(0f, 1f) < triggerProbability)
        {
            GameObject whirlpool = GameObject.Instantiate(whirlpoolPrefab);
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 position = new Vector2(pos.x, pos.y);
            whirlpool.transform.position = position;
            WhirlpoolController controller = whirlpool.GetComponent<WhirlpoolController>();
            // As with the stab ball, these values reach WhirlpoolController before its Start
            // scales the object by whirlpoolRadius.
            controller.whirlpoolRadius = radius;
            controller.force = force;
            controller.duration = duration;
        }
    }

    private void OnDestroy()
    {
        if(cursorController != null)
        {
            cursorController.OnAttackApplied -= CreateWhirlpool;
        }
    }
}
