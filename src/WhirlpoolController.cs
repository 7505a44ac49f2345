/*
 * Pulls Bubble-tagged bodies toward its centre while they stay in its trigger, and destroys itself
 * once timer exceeds duration.
 */
using UnityEngine;

public class WhirlpoolController : MonoBehaviour
{
    public float whirlpoolRadius;
    public float force;
    public float duration;

    private float timer;

    private void Start()
    {
        transform.localScale = new Vector3(whirlpoolRadius, whirlpoolRadius, 1);
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if(timer > duration)
        {
            DestroyGameObject();
        }
    }

    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Bubble")
        {
            Vector2 direction = transform.position - other.transform.position;
            // Normalizing makes the pull the same strength, force, at any distance from the
            // centre.
            other.GetComponent<Rigidbody2D>().AddForce(direction.normalized * force);
        }
    }
}
