/*
 * The fastest bubble, with speed 2 and its direction scaled by 1.5. Death and Over each play one
 * of four pop sounds and fire Boom. OnDeathAnimationEnd runs boom() when f is set and then
 * destroys the bubble.
 */
using UnityEngine;

public class SmallBubble : BubbleBase
{
    private void Start()
    {
        speed = 2f; 
    }
    public override void SetMoveDirection(Vector2 direction)
    {
        base.SetMoveDirection(direction);
        // A unit direction becomes length 1.5 here; for example, (1,0) becomes (1.5,0).
        moveDirection = direction * 1.5f; 
    }
    public override void SpecialBehavior()
    {
        Debug.Log("BubbleTypeB special behavior");

    }
    
    public override void Death()
    {
        base.Death();
        // Integer Random.Range(1, 5) yields 1 to 4.
        switch (UnityEngine.Random.Range(1, 5))
        {
            case 1:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble1);
                break;
            case 2:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble2);
                break;
            case 3:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble3);
                break;
            case 4:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
            default:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
        }


        GetComponent<Animator>().SetTrigger("Boom");
    }
    /// <summary>
    /// Over plays the same sound and trigger as Death, after base.Over.
    /// </summary>
    public override void Over()
    {
        base.Over();
        switch (UnityEngine.Random.Range(1, 5))
        {
            case 1:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble1);
                break;
            case 2:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble2);
                break;
            case 3:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble3);
                break;
            case 4:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
            default:
                //播放
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
        }

        GetComponent<Animator>().SetTrigger("Boom");
    }
    public void OnDeathAnimationEnd()
    {

        if (f)
        {
            boom();
        }
        // The stored reference is destroyed rather than this component's own gameObject.
        Destroy(GameObject);
    }
}
