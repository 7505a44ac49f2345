/*
 * Moves an attack point in a circle around the mouse cursor. On each left click it pops every
 * Bubble-tagged collider on enemyLayer within attackRangeRadius of the point. direction holds the
 * offset from the cursor between frames, so the point keeps its angle as the cursor moves and
 * advances only by the rotation.
 */
using UnityEngine;

public class CircleAttackPointController : MonoBehaviour
{
    public float circleRadius;

    // 这是通过技能传递进来的数值
    private float attackRangeRadius;

    public float rotateAngleSpeed;
    public LayerMask enemyLayer;

    // 存储方向，避免重复计算
    private Vector2 direction;

    private void Start()
    {
        // 游戏开始的时候先计算一次
        CalculateDirection();
    }

    private void Update()
    {
        CircleRotate();

        if (Input.GetMouseButtonDown(0))
        {
            Attack();
        }
    }

    public void CalculateDirection()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 mousePosition2D = new Vector2(mousePosition.x, mousePosition.y);
        direction = new Vector2(transform.position.x, transform.position.y) - mousePosition2D;
    }

    public void SetAttackRadius(float radius)
    {
        attackRangeRadius = radius;

        // 只有当攻击范围大于0的时候才去设置大小
        if (attackRangeRadius > 0)
        {
            // A radius of zero or below leaves the scale unchanged, but it is still stored for
            // Attack.
            transform.localScale = new Vector3(attackRangeRadius, attackRangeRadius, 1.0f);
        }
    }

    private void CircleRotate()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 mousePosition2D = new Vector2(mousePosition.x, mousePosition.y);

        // Placing the point at the cursor plus the normalised offset keeps the orbit radius at
        // circleRadius. A zero offset normalises to zero, which puts the point on the cursor.
        transform.position = mousePosition2D + direction.normalized * circleRadius;
        // rotateAngleSpeed is in degrees per second around the z axis, so a value of 90 makes one
        // orbit every 4 seconds.
        transform.RotateAround(mousePosition2D, Vector3.forward, rotateAngleSpeed * Time.deltaTime);

        // Storing the new offset is what carries the angle into the next frame.
        direction = new Vector2(transform.position.x, transform.position.y) - mousePosition2D;
    }

    private void Attack()
    {
        Collider2D[] enemies =
            Physics2D.OverlapCircleAll(transform.position, attackRangeRadius, enemyLayer);

        foreach (Collider2D enemy in enemies)
        {
            if (enemy.tag == "Bubble")
            {
                BubbleBase bubble = enemy.GetComponent<BubbleBase>();

                if (bubble != null)
                {
                    bubble.Death();
                }
            }
        }
        DebugDrawCircle(transform.position, attackRangeRadius, Color.red, 1);
    }

    private void DebugDrawCircle(Vector2 center, float radius, Color color, float duration)
    {
        // angleStep is 2π/100, about 0.063 radians. Because i runs from 1 to 100, the last point
        // lands back on the start and closes the circle.
        int segments = 100; // 线段的数量，值越大圆越平滑
        float angleStep = 2.0f * Mathf.PI / segments;
        Vector3 prevPoint = center + new Vector2(radius, 0);

        for (int i = 1; i <= segments; i++)
        {
            float angle = i * angleStep;
            Vector3 newPoint = center + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            Debug.DrawLine(prevPoint, newPoint, color, duration);
            prevPoint = newPoint;
        }
    }
}
