/*
 * A large bubble that plays one of four pop sounds and fires the "Boom" animation trigger when it
 * is popped or when Over runs. OnDeathAnimationEnd then removes it. If f was set by the base
 * Death, an explosion comes first. A type 0 bubble with fenlie set then releases two MediumBubble
 * prefabs aimed at BubbleManager.instance.Position.
 */
using UnityEngine;

public class BigBubble : BubbleBase
{
    void Start()
    {
        // This overrides any speed set in the Inspector, so the random drift in BubbleBase.Update
        // is scaled by exactly 1.
        speed = 1f;
    }

    public override void SetMoveDirection(Vector2 direction)
    {
        base.SetMoveDirection(direction);
        moveDirection = direction*1;
    }

    public override void SpecialBehavior()
    {
        Debug.Log("BubbleTypeB special behavior");
    }
    public override void Death()
    {
        base.Death();
        
        // The int overload excludes the upper bound, so num is 1 to 4 and each of the four sounds
        // has a 25% chance.
        int num = Random.Range(1, 5);
        switch (num)
        {
            case 1:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble1);
                break;
            case 2:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble2);
                break;
            case 3:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble3);
                break;
            case 4:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
            default:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
        }
        // Cleanup and splitting are left to OnDeathAnimationEnd rather than done here.
        GetComponent<Animator>().SetTrigger("Boom");
    }
    public override void Over()
    {
        base.Over();
        int num = Random.Range(1, 5);
        switch (num)
        {
            case 1:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble1);
                break;
            case 2:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble2);
                break;
            case 3:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble3);
                break;
            case 4:
                SoundFeedBack.Instance.PlaySound(SoundType.Bubble4);
                break;
            default:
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
        
        // The position is read before Destroy so both children spawn where the parent was.
        Vector3 currentPos = GameObject.transform.position;
        Destroy(GameObject);
        if (fenlie&&type==0)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/Bubble/putong/MediumBubble");
            GameObject childBubble = Instantiate(prefab, currentPos, Quaternion.identity);
            Vector2 moveDirection1 = new Vector2(BubbleManager.instance.Position.x-currentPos.x, BubbleManager.instance.Position.y-currentPos.y).normalized;
            childBubble.GetComponent<BubbleBase>().SetMoveDirection(moveDirection1);
            // Setting GameObject lets the child's own boom and OnDeathAnimationEnd act on the new
            // instance.
            childBubble.GetComponent<BubbleBase>().GameObject = childBubble;

            
            // The second child is offset by 0.01 on x and y, and its direction uses the same
            // offset, so the two start and travel on slightly different paths.
            GameObject childBubble1 = Instantiate(prefab, currentPos+new Vector3(0.01f, 0.01f,0), Quaternion.identity);
            Vector2 moveDirection2 = new Vector2(BubbleManager.instance.Position.x - currentPos.x +0.01f, BubbleManager.instance.Position.y - currentPos.y + 0.01f).normalized;
            childBubble1.GetComponent<BubbleBase>().SetMoveDirection(moveDirection2);
            childBubble1.GetComponent<BubbleBase>().GameObject=childBubble1;
        }
    }
}
