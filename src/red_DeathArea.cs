/*
 * Any bubble entering this trigger has its Death called, whatever its type.
 */
using UnityEngine;

public class red_DeathArea : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        BubbleBase bubbleBase = other.GetComponent<BubbleBase>();
        if (bubbleBase != null)
        {
            bubbleBase.Death();
        }
    }
}
