/*
 * Slows bubbles while they overlap this trigger area. Each bubble that enters is slowed by the
 * SpeedDown ability's decreaseSpeed and recorded. When it leaves, or the area is destroyed, its
 * speed and speedtime are set back to fixed per-type values.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpeedDownArea : MonoBehaviour
{
    private float decreaseSpeed;
    private Transform myTransform;
    private List<BubbleBase> bubblesInArea = new List<BubbleBase>();

    public void Start()
    {
        // Read once when the area starts, so upgrades made afterwards do not change areas already
        // placed. Requires a SpeedDown ability to have been constructed.
        decreaseSpeed = CursorAbility_SpeedDown.instance.decreaseSpeed;
        // Multiplies the prefab's own scale, e.g. a Radius of 1.2 makes the area 20% larger than
        // the prefab.
        transform.localScale *= CursorAbility_SpeedDown.instance.Radius;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        BubbleBase bubble = other.GetComponent<BubbleBase>();
        if (bubble != null)
        {
            bubblesInArea.Add(bubble);
            // A bubble inside two overlapping areas is slowed twice: with 0.15 each, speed 2
            // becomes 2 × 0.85 × 0.85 ≈ 1.45.
            bubble.speed = (1 - decreaseSpeed) * bubble.speed;
            bubble.speedtime = (1 - decreaseSpeed) * bubble.speedtime;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        BubbleBase bubble = other.GetComponent<BubbleBase>();
        if (bubble != null)
        {
            // List.Remove drops only the first matching entry, mirroring one Add per enter.
            bubblesInArea.Remove(bubble);            
            {
                // Leaving resets to each type's starting speeds (speed 2 for SmallBubble, speedtime 2
                // for MiniBubble, 1 for the rest) instead of undoing the multiplication.
                if(bubble is SmallBubble)
                {
                    bubble.speed = 2;
                    bubble.speedtime = 1;
                }    
                else if(bubble is BigBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 1;
                }    
                else if(bubble is MiniBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 2;
                }    
                else if(bubble is GiantBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 1;
                }    
                else if(bubble is MediumBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 1;
                }    
            }

        }
    }

    private void OnDestroy()
    {
        // Bubbles still inside when the area expires get no exit callback, so they are reset here;
        // destroyed bubbles compare equal to null and are skipped.
        foreach (var bubble in bubblesInArea)
        {
            if (bubble != null)
            {
                if (bubble is SmallBubble)
                {
                    bubble.speed = 2;
                    bubble.speedtime = 1;
                }
                else if (bubble is BigBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 1;
                }
                else if (bubble is MiniBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 2;
                }
                else if (bubble is GiantBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 1;
                }
                else if (bubble is MediumBubble)
                {
                    bubble.speed = 1;
                    bubble.speedtime = 1;
                }
            }
        }
    }
}
