/*
 * Shared movement and scoring for every bubble. Each frame a bubble spins and moves along
 * moveDirection at a jittered pace, plus a small random drift. Death rewards the player once
 * according to type, and Over costs one health. boom spawns an explosion effect and a death area
 * that lasts 0.1 seconds at the bubble's position.
 */
using UnityEngine;

public abstract class BubbleBase : MonoBehaviour
{
    public bool fenlie = true;
    public int type; //泡泡的类别（0为普通，1为爆炸，2为回血，3为升级,4得死亡区域）
    public int expAmount = 1;

    public float speed = 1f;
    public float speedtime = 1f;

    private bool isDead;
    public bool f=false;
    public GameObject GameObject;
    public Vector2 moveDirection;
    public float rotationSpeed = 1f;
    private Vector2 randomMoveDirection;
    /// <summary>
    /// This stays 0 until the first random change in Update, so a new bubble at first moves only
    /// along moveDirection.
    /// </summary>
    private float randomMoveMagnitude;
    private float timeOffset;

    private void Start()
    {
        //随机产生偏移（方向
        randomMoveDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
    }

    private void Update()
    {
        
        //随机产生偏移（大小
        if (Random.value > 0.995f) // 0.5% 的概率改变随机偏移的方向
        {
            randomMoveDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
            randomMoveMagnitude=Random.Range(0.01f, 0.1f); // 改变偏移大小
        }

        //自转
        transform.eulerAngles += new Vector3(0, 0, rotationSpeed * Time.deltaTime);
        //移动
        transform.position += new Vector3((moveDirection.x * Random.Range(0.02f, 0.5f) * speedtime + randomMoveDirection.x * randomMoveMagnitude * speed) * Time.deltaTime, (moveDirection.y * Random.Range(0.02f, 0.5f) * speedtime + randomMoveDirection.y * randomMoveMagnitude * speed) * Time.deltaTime, 0);
    }

    public virtual void SetMoveDirection(Vector2 direction)
    {
        moveDirection = direction;
    }

    public virtual void SpecialBehavior()
    {
        // 默认行为，无操作
    }

    public virtual void Death()
    {
        // isDead makes Death run only once, so a bubble hit by several attacks grants its reward
        // once.
        if (isDead)
            return;
        isDead = true;
        ExperienceManager.Instance.AddExperience(expAmount);
        Debug.Log("BubbleBase Death");
        if (type == 3)
        {
            ExperienceManager.Instance.AddExperience(10);
        }
        if (type == 2)
        {
            HealthManager.Instance.AddHealth(2);
        }
        if (type == 1)
        {
            f=true;
        }
    }

    public virtual void Over()
    {
        HealthManager.Instance.AddHealth(-1);
        Debug.Log("BubbleBase over");
        
    }

    public virtual void boom()
    {
        GameObject particlePrefab = Resources.Load<GameObject>("Prefabs/VFX_Explosion");
        GameObject particle = Instantiate(particlePrefab, this.GameObject.transform.position, Quaternion.identity);

        GameObject death=Resources.Load<GameObject>("Prefabs/red_DeathArea");
        GameObject deathArea= Instantiate(death, this.GameObject.transform.position, Quaternion.identity);
        Destroy(deathArea, 0.1f);

    }
}
