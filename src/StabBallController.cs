/*
 * Kills every bubble overlapping this object at a fixed interval until its lifetime runs out.
 * Triggers add and remove Bubble-tagged colliders' BubbleBase components from a list, and each
 * sweep kills the whole list and empties it.
 */
using UnityEngine;
using System.Collections.Generic;

public class StabBallController : MonoBehaviour
{
    public float stabBallRadius;
    public float attackInterval;
    public float duration;

    private float durationTimer;
    private float attackTimer;

    private List<BubbleBase> bubbles;

    private void Start()
    {
        // Scale equals the radius set by the spawning ability, e.g. radius 3 gives (3, 3, 1).
        transform.localScale = new Vector3(stabBallRadius, stabBallRadius, 1);
        bubbles = new List<BubbleBase>();
        
    }

    private void Update()
    {
        durationTimer += Time.deltaTime;
        attackTimer += Time.deltaTime;

        if(durationTimer > duration)
        {
            // Destroy is deferred to the end of the frame, so the attack check below can still run
            // this frame.
            DestroyGameObject();
        }
        if(attackTimer > attackInterval)
        {
            Attack();
            // Resetting to 0 drops any time past the interval.
            attackTimer = 0;
        }
    }

    private void Attack()
    {
        foreach (BubbleBase bubble in bubbles)
        {
            bubble.Death();
        }
        bubbles.Clear();
    }

    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Bubble")
        {
            BubbleBase bu = other.GetComponent<BubbleBase>();
            if(bu != null)
            {
                bubbles.Add(bu);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Bubble")
        {
            BubbleBase bu = other.GetComponent<BubbleBase>();
            if (bu != null)
            {
                bubbles.Remove(bu);
            }
        }
    }
}
