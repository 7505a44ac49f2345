/*
 * Follows the mouse in world space and, on each left-button press, kills the bubbles inside a
 * circle around it, then raises OnAttackApplied so subscribed abilities can react.
 * attackRangeRadius doubles as the object's scale, and forbidSpiltProbability is set from outside
 * by an ability.
 */
using TMPro;
using UnityEngine;

public class CursorController : MonoBehaviour
{
    [SerializeField] private float attackRangeRadius;
    public float forbidSpiltProbability;

    [SerializeField] private LayerMask enemyLayer;

    // cursor
    private Texture2D cursorTexture;
    private Texture2D cursorClickTexture;

    public delegate void AttackAppliedHandler();
    /// <summary>
    /// Fired after the cursor's own attack has been applied; null when no ability has subscribed.
    /// </summary>
    public event AttackAppliedHandler OnAttackApplied;

    public void SetAttackRangeRadius(float radius)
    {
        attackRangeRadius = radius;
        // Keeps the visual in step with the hit circle: radius 0.8 gives scale (0.8, 0.8, 1).
        transform.localScale = new Vector3(attackRangeRadius, attackRangeRadius, 1);
    }

    private void Start()
    {
        transform.localScale = new Vector3(attackRangeRadius, attackRangeRadius, 1);

        // cursor
        cursorTexture = Resources.Load<Texture2D>("Cursor");
        cursorClickTexture = Resources.Load<Texture2D>("ClickCursor");

        attackRangeRadius = 0f;
        // LayerMask converts to int; an empty mask falls back to the Default layer.
        if (enemyLayer == 0)
        {
            enemyLayer = LayerMask.GetMask("Default");
        }

        if (cursorTexture != null)
        {
            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
        }

        // Start ends on 0.2, replacing the inspector value and any earlier call to
        // SetAttackRangeRadius.
        SetAttackRangeRadius(0.2f);

    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Cursor.SetCursor(cursorClickTexture, Vector2.zero, CursorMode.Auto);
            ActivateAttack();
        }
        if (Input.GetMouseButtonUp(0))
        {
            Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
        }

        // set cursor position
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 cursorPosition = new Vector2(pos.x, pos.y);
        transform.position = cursorPosition;
    }

    private void ActivateAttack()
    {
        ApplyAttack(transform.position, attackRangeRadius);
        // Abilities' handlers run after the bubbles above were already killed.
        if (OnAttackApplied != null)
        {
            OnAttackApplied();
        }
    }

    private void ApplyAttack(Vector2 position, float radius)
    {
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(position, radius, enemyLayer);
        foreach (Collider2D c in hitColliders)
        {
            if (c.tag == "Bubble")
            {
                BubbleBase bubble = c.GetComponent<BubbleBase>();
                if (bubble != null)
                {
                    // With forbidSpiltProbability 0.1, about one in ten bubbles hit has fenlie
                    // cleared before Death runs.
                    if (Random.Range(0f, 1f) < forbidSpiltProbability)
                    {
                        bubble.fenlie = false;
                        Debug.Log("forbidSpilt");
                    }
                    bubble.Death();
                }
            }
        }
        DebugDrawCircle(position, radius, Color.red, 1f);
    }

    private void DebugDrawCircle(Vector2 center, float radius, Color color, float duration)
    {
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
}
