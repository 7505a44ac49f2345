/*
 * The smallest bubble, with speed 1 and speedtime 2. Death or Over plays one of four pop sounds
 * and fires Boom. OnDeathAnimationEnd runs boom() when f is set and then destroys the bubble
 * without spawning anything.
 */
using UnityEngine;

public class MiniBubble : BubbleBase
{
    private void Start()
    {
        speed = 1f;
        // This is the only subclass here that sets speedtime; the others keep whatever value the
        // base class holds.
        speedtime = 2f;
    }
    public override void SetMoveDirection(Vector2 direction)
    {
        base.SetMoveDirection(direction);
        // The direction passes through with a factor of 1.
        moveDirection = direction * 1f;
    }
    public override void SpecialBehavior()
    {
        Debug.Log("BubbleTypeB special behavior");

    }
    
    public override void Death()
    {
        base.Death();
        // Integer Random.Range excludes 5, so each of the four sounds has a one-in-four chance.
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
    /// Over mirrors Death apart from calling base.Over.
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
        // Destroys the stored GameObject reference, which spawners set on each new bubble.
        Destroy(GameObject);
    }
}
