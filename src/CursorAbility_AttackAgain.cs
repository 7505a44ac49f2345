/*
 * Gives the cursor a chance, after each click attack, to strike again a moment later at a random
 * spot. The first Upgrade subscribes HandleAttackApplied to the controller's OnAttackApplied
 * event. Later levels only widen the strike radius, raise the chance or add a second roll. Each
 * roll that succeeds waits delayTime, picks a point and kills every Bubble-tagged collider on
 * enemyLayer that has a BubbleBase inside the circle.
 */
using System.Threading.Tasks;
using TMPro;
using UnityEngine;

public class CursorAbility_AttackAgain : CursorAbility
{
    private CursorController cursorController;

    private float delayTime;
    private float triggerProbability;
    /// <summary>
    /// Number of independent rolls per click; with 2 rolls at 0.2 the chance of at least one extra
    /// strike is 1 - 0.8 × 0.8 = 0.36.
    /// </summary>
    private float triggerTimes;
    private float randomRangeRadius;
    private float attackRangeRadius;

    public LayerMask enemyLayer;

    public CursorAbility_AttackAgain()
    {
        currentLevel = 0;
        maxLevel = 5;

        delayTime = 0.5f;
        triggerProbability = 0.1f;
        triggerTimes = 1;
        randomRangeRadius = 4;
        attackRangeRadius = 0.2f;

        enemyLayer = LayerMask.GetMask("Default");
        LoadAbilityImage("AttackAgain");
    }
    public override void Upgrade(CursorController cursorController)
    {
        switch (currentLevel)
        {
            case 0:
                RegisterEvent(cursorController);
                currentLevel++;
                Debug.Log("Attack Again Level 1");
                break;
            case 1:
                attackRangeRadius = 0.4f;
                currentLevel++;
                Debug.Log("Attack Again Level 2");
                break;
            case 2:
                attackRangeRadius = 0.8f;
                currentLevel++;
                Debug.Log("Attack Again Level 3");
                break;
            case 3:
                triggerProbability = 0.2f;
                currentLevel++;
                Debug.Log("Attack Again Level 4");
                break;
            case 4:
                triggerTimes = 2;
                currentLevel++;
                Debug.Log("Attack Again Level 5");
                break;
            default:
                break;
        }
    }    

    private void RegisterEvent(CursorController cursor)
    {
        cursorController = cursor;
        cursorController.OnAttackApplied += HandleAttackApplied;
    }

    private void HandleAttackApplied()
    {
        if (currentLevel > 0)
        {
            for(int i = 0; i < triggerTimes; i++)
            {
                if (Random.Range(0f, 1f) < triggerProbability)
                {
                    AttackAgain();
                }
            }            
        }
    }

    private async void AttackAgain()
    {     
        // 0.5 s becomes 500 ms; the method returns to its caller at this await, so several pending
        // strikes can overlap.
        await Task.Delay((int)(delayTime*1000));

        // The point lies within 4 units of the world origin, not of the cursor.
        Vector2 randomPosition = Random.insideUnitCircle * randomRangeRadius;

        ApplyAttack(randomPosition, attackRangeRadius);
    }

    public void ApplyAttack(Vector2 position, float radius)
    {
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(position, radius, enemyLayer);
        foreach (Collider2D c in hitColliders)
        {
            if (c.tag == "Bubble")
            {
                BubbleBase bubble = c.GetComponent<BubbleBase>();
                if (bubble != null)
                {
                    bubble.Death();
                }
            }
        }
        DebugDrawCircle(position, radius, Color.red, 1f);
    }

    void DebugDrawCircle(Vector2 center, float radius, Color color, float duration)
    {
        // 100 straight segments of 2π/100 ≈ 0.063 rad each; the last point, at angle 2π, lands
        // back on the start and closes the ring. Lines show for duration seconds in the Scene
        // view.
        int segments = 100;
        float angleStep = 2 * Mathf.PI / segments;

        Vector3 previousPoint = center + new Vector2(radius, 0);
        for (int i = 1; i <= segments; i++)
        {
            float angle = i * angleStep;
            Vector3 newPoint = center + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            Debug.DrawLine(previousPoint, newPoint, color, duration);
            previousPoint = newPoint;
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes so the controller's event stops calling into this ability.
        cursorController.OnAttackApplied -= HandleAttackApplied;
    }
}
