/*
 * A medium bubble with speed 1 and an unscaled direction. Death and Over each play a random pop
 * sound and trigger Boom. OnDeathAnimationEnd destroys the bubble, and when fenlie is set and type
 * is 0, it replaces it with two NormalBubble prefabs heading for BubbleManager's position.
 */
using UnityEngine;

public class MediumBubble : BubbleBase
{
    private void Start()
    {
        speed = 1f;
    }
    public override void SetMoveDirection(Vector2 direction)
    {
        base.SetMoveDirection(direction);
        // A factor of 1 leaves the given direction as it is.
        moveDirection = direction * 1f;
    }
    public override void SpecialBehavior()
    {
        Debug.Log("BubbleTypeB special behavior");

    }
    
    public override void Death()
    {
        base.Death();
        // Integer Random.Range(1, 5) returns 1, 2, 3 or 4, one sound each.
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
    /// Over plays the same sound and animation as Death, after the base Over instead of base Death.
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
        // The position is saved first because the new bubbles are placed there. Destroy takes
        // effect at the end of the frame, so the code below still runs.
        Vector3 currentPos = GameObject.transform.position; // 保存当前位置
        Destroy(GameObject);
        if (fenlie)
        {
            if (type == 0)
            {

                // The prefab is loaded from a Resources path, so it must exist at exactly that
                // path or the load returns null.
                GameObject prefab2 = Resources.Load<GameObject>("Prefabs/Bubble/putong/NormalBubble");
                GameObject newBubble1 = Instantiate(prefab2, currentPos, Quaternion.identity);
                // For example, with the bubble at (6,8) and the manager at the origin, fd1 is
                // (-0.6,-0.8).
                Vector2 fd1 = new Vector2(BubbleManager.instance.Position.x - currentPos.x, BubbleManager.instance.Position.y - currentPos.y).normalized;
                newBubble1.GetComponent<BubbleBase>().SetMoveDirection(fd1);
                // Assigning the reference lets the new bubble's own OnDeathAnimationEnd destroy it
                // later.
                newBubble1.GetComponent<BubbleBase>().GameObject = newBubble1;
                // The 0.01 offset keeps the twin from spawning exactly on the first one and tilts
                // its heading slightly.
                GameObject newBubble2 = Instantiate(prefab2, currentPos + new Vector3(0.01f, 0.01f, 0f), Quaternion.identity);
                Vector2 fd2 = new Vector2(BubbleManager.instance.Position.x - currentPos.x + 0.01f, BubbleManager.instance.Position.y - currentPos.y + 0.01f).normalized;
                newBubble2.GetComponent<BubbleBase>().SetMoveDirection(fd2);
                newBubble2.GetComponent<BubbleBase>().GameObject = newBubble2;


            }
        }
    }
}
