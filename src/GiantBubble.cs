/*
 * A large bubble that moves at speed 1. Death or Over plays one of four pop sounds and fires the
 * Boom animator trigger. OnDeathAnimationEnd then runs the inherited boom step if f is set and
 * destroys the bubble. When fenlie is set and type is 0, it also spawns two LargeBubble prefabs at
 * the same spot, both aimed at BubbleManager's position, so one giant breaks into two smaller
 * bubbles.
 */
using UnityEngine;

public class GiantBubble : BubbleBase
{
    private void Start()
    {
        speed = 1f;
    }
    public override void SetMoveDirection(Vector2 direction)
    {
        base.SetMoveDirection(direction);
        // Multiplying by 1 keeps the caller's vector unchanged, so a normalized direction stays
        // length 1.
        moveDirection = direction * 1f;
    }
    public override void SpecialBehavior()
    {
        Debug.Log("BubbleTypeB special behavior");

    }
    
    public override void Death()
    {
        base.Death();
        // The integer overload of Random.Range excludes its upper bound, so this picks 1 to 4 with
        // equal chance.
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
    /// Over repeats Death's sound and animation; the only difference is which base method runs
    /// first.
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
        // The position is read before Destroy so the spawns appear where this bubble was. Unity
        // removes the object only after the current frame, so the rest of this method still runs.
        Vector3 currentPos = GameObject.transform.position; // 保存当前位置
        Destroy(GameObject);
        if (fenlie)
        {
            if (type == 0)
            {

                GameObject prefab2 = Resources.Load<GameObject>("Prefabs/Bubble/putong/LargeBubble");
                GameObject newBubble1 = Instantiate(prefab2, currentPos, Quaternion.identity);
                // This is the unit vector toward BubbleManager's position; for example, from (3,4)
                // toward (0,0) it gives (-0.6,-0.8).
                Vector2 fd1 = new Vector2(BubbleManager.instance.Position.x - currentPos.x, BubbleManager.instance.Position.y - currentPos.y).normalized;
                newBubble1.GetComponent<BubbleBase>().SetMoveDirection(fd1);
                // Each spawn stores its own object reference, which its own OnDeathAnimationEnd
                // later destroys.
                newBubble1.GetComponent<BubbleBase>().GameObject = newBubble1;
                // The second copy is nudged by 0.01 on x and y so the two do not overlap exactly,
                // and its direction gets the same small offset.
                GameObject newBubble2 = Instantiate(prefab2, currentPos + new Vector3(0.01f, 0.01f, 0f), Quaternion.identity);
                Vector2 fd2 = new Vector2(BubbleManager.instance.Position.x - currentPos.x + 0.01f, BubbleManager.instance.Position.y - currentPos.y + 0.01f).normalized;
                newBubble2.GetComponent<BubbleBase>().SetMoveDirection(fd2);
                newBubble2.GetComponent<BubbleBase>().GameObject = newBubble2;


            }
        }
    }
}
