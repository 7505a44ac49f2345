/*
 * When a collider enters this trigger and carries one of five exact bubble types, that bubble's
 * Over is called; other objects are ignored.
 */
using UnityEngine;

public class GuardianPoint : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("pengzhuang");
        BubbleBase bubbleBase = other.GetComponent<BubbleBase>();
        if (bubbleBase != null)
        {
            // GetType equality matches only these exact classes, so a subclass of any of them is
            // not handled here.
            if (bubbleBase.GetType() == typeof(MediumBubble))
            {
                bubbleBase.Over();
            }
            else if (bubbleBase.GetType() == typeof(GiantBubble))
            {
                bubbleBase.Over();
            }
            else if (bubbleBase.GetType() == typeof(BigBubble))
            {
                bubbleBase.Over();
            }
            else if (bubbleBase.GetType() == typeof(MiniBubble))
            {
                bubbleBase.Over();
            }
            else if (bubbleBase.GetType() == typeof(SmallBubble))
            {
                bubbleBase.Over();
            }
        }
    }
}
