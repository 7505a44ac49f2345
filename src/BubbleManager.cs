/*
 * Spawns waves of bubbles from the screen edges, each aimed at Position. Once per second, Update
 * first raises GenerateRate by elapsed game time and then calls SpawnBubbles. SpawnBubbles picks
 * one colour for the whole wave and turns the fractional rate into a bubble count. For each bubble
 * it chooses a size and one of four edge strips, and Generate instantiates it and sets its
 * direction, GameObject and type. The first BubbleManager to update registers itself as instance,
 * which BigBubble reads for its split targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleManager : MonoBehaviour
{
    public static BubbleManager instance;
    public GameObject Bigbubble;
    public GameObject Smallbubble;
    public GameObject Giantbubble;

    public GameObject Minibubble;
    public GameObject Mediumbubble;

    public GameObject Bigbubble_red;
    public GameObject Smallbubble_red;
    public GameObject Giantbubble_red;

    public GameObject Minibubble_red;
    public GameObject Mediumbubble_red;

    public GameObject Bigbubble_green;
    public GameObject Smallbubble_green;
    public GameObject Giantbubble_green;

    public GameObject Minibubble_green;
    public GameObject Mediumbubble_green;

    public GameObject Bigbubble_golden;
    public GameObject Smallbubble_golden;
    public GameObject Giantbubble_golden;

    public GameObject Minibubble_golden;
    public GameObject Mediumbubble_golden;

    public GameObject Bigbubble_blue;
    public GameObject Smallbubble_blue;
    public GameObject Giantbubble_blue;

    public GameObject Minibubble_blue;
    public GameObject Mediumbubble_blue;

    /// <summary>
    /// This is the point every spawned bubble, and each split child, heads toward.
    /// </summary>
    public Vector2 Position = new Vector2(2, 3);
    /// <summary>
    /// This is the expected number of bubbles per wave. The integer part is always spawned, and the
    /// fraction is the chance of one extra.
    /// </summary>
    public float GenerateRate = 0.6f;
    private List<BubbleBase> bubbles = new List<BubbleBase>();

    private float timer = 0;

    void Update()
    {
       
        // Registration happens in Update, so instance stays null until this component's first
        // frame.
        if (instance == null)
        {
           
          instance = this;
        }
        timer += Time.deltaTime;
        if (timer >= 1)
        {
            CorrectGenerateRate();
        }
        // timer is reset to 0 rather than reduced by 1, so time beyond each full second is dropped
        // and waves come at most once per second.
        if (timer >= 1)
        {
            SpawnBubbles(GenerateRate);
            timer = 0;
        }

    }

    void SpawnBubbles(float GenerateRate)
    {
        int num = 0;
        int bubbleType;
        float randomfloat= Random.Range(0f, 1f);
        // Picks one colour for the whole batch: 92% plain, 2% each for red, green, golden and
        // blue.
        if (randomfloat < 0.92f)
        {
            bubbleType = 0;
        }
        else if(randomfloat < 0.94f)
        {
            bubbleType = 1;
        }
        else if (randomfloat < 0.96f)
        {
            bubbleType = 2;
        }
        else if (randomfloat < 0.98f)
        {
            bubbleType = 3;
        }
        else
        {
            bubbleType = 4;
        }
        
        // With GenerateRate 1.7 the fraction is 0.7, so 70% of waves spawn 2 bubbles and 30% spawn
        // 1, averaging 1.7.
        if (Random.Range(0f, 1f) < GenerateRate - Mathf.Floor(GenerateRate))
        {
            num = (int)Mathf.Floor(GenerateRate) + 1;
        }
        else
        {
            num = (int)Mathf.Floor(GenerateRate);
        }
            for (int i=0; i < num; i++)
            {     

            // Size odds apply to each bubble: below 0.70 small (70%), below 0.80 mini (10%), below
            // 0.98 medium (18%), otherwise giant (2%).
            float f = Random.Range(0f, 1f);
            GameObject selectedBubble = null;
            switch (bubbleType)
            {       
                case 0:
                    if (f < 0.70f)
                    {
                        selectedBubble = Smallbubble;
                    }
                    else if(f < 0.80)
                    {
                        selectedBubble = Minibubble;
                    }
                    else if(f < 0.98)
                    {
                        selectedBubble = Mediumbubble;
                    }
                    else
                    {
                        selectedBubble = Giantbubble;
                    }
                    break;
                case 1:
                    if (f < 0.70f)
                    {
                        selectedBubble = Smallbubble_red;
                    }
                    else if (f < 0.80)
                    {
                        selectedBubble = Minibubble_red;
                    }
                    else if (f < 0.98)
                    {
                        selectedBubble = Mediumbubble_red;
                    }
                    else
                    {
                        selectedBubble = Giantbubble_red;
                    }
                    break;
                case 2:
                    if (f < 0.70f)
                    {
                        selectedBubble = Smallbubble_green;
                    }
                    else if (f < 0.80)
                    {
                        selectedBubble = Minibubble_green;
                    }
                    else if (f < 0.98)
                    {
                        selectedBubble = Mediumbubble_green;
                    }
                    else
                    {
                        selectedBubble = Giantbubble_green;
                    }
                    break;
                case 3:
                    if (f < 0.70f)
                    {
                        selectedBubble = Smallbubble_golden;
                    }
                    else if (f < 0.80)
                    {
                        selectedBubble = Minibubble_golden;
                    }
                    else if (f < 0.98)
                    {
                        selectedBubble = Mediumbubble_golden;
                    }
                    else
                    {
                        selectedBubble = Giantbubble_golden;
                    }
                    break;
                case 4:

                    if (f < 0.70f)
                    {
                        selectedBubble = Smallbubble_blue;
                    }
                    else if (f < 0.80)
                    {
                        selectedBubble = Minibubble_blue;
                    }
                    else if (f < 0.98)
                    {
                        selectedBubble = Mediumbubble_blue;
                    }
                    else
                    {
                        selectedBubble = Giantbubble_blue;
                    }
                    break;
                default:
                    selectedBubble = Smallbubble;
                    break;

            }

            // Each edge has a 25% chance: a left strip at x -12 to -9.5, a right strip at x 9.5 to
            // 12, or top and bottom bands spanning x -12 to 12 at y 5.3 to 6.8 and -6.8 to -5.3.
            float ran = Random.Range(0f, 1f);
            if (ran < 0.25f)
            {
                Generate(-12, -9.5f, -7, 7, selectedBubble, bubbleType);
            }
            else if (ran < 0.5f)
            {
                Generate(9.5f, 12, -7, 7, selectedBubble, bubbleType);
            }
            else if (ran < 0.75f)
            {
                Generate(-12, 12, 5.3f, 6.8f, selectedBubble, bubbleType);
            }
            else
            {
                Generate(-12, 12, -6.8f, -5.3f, selectedBubble, bubbleType);
            }

        }

    }
       
    void Generate(float x1,float x2,float y1,float y2,GameObject prefab, int type)
    {
        // Each coordinate is drawn from its float range, so a bubble can appear anywhere inside
        // the given rectangle.
        Vector2 spawnPos = new Vector2(Random.Range(x1,x2), Random.Range(y1,y2));
        GameObject BubbleObj = Instantiate(prefab, spawnPos, Quaternion.identity);
        // Normalising gives the direction length 1, so distance from Position does not change a
        // bubble's speed.
        Vector2 moveDirection = new Vector2(Position.x- spawnPos.x, Position.y- spawnPos.y).normalized;
        BubbleObj.GetComponent<BubbleBase>().SetMoveDirection(moveDirection);
        BubbleObj.GetComponent<BubbleBase>().GameObject = BubbleObj;
        // type is written after spawning and replaces the prefab's value. BubbleBase.Death uses it
        // to pick the reward.
        BubbleObj.GetComponent<BubbleBase>().type = type;
    }

    void CorrectGenerateRate()
    {
        // The thresholds are checked in rising order, and each later step overwrites the earlier
        // rate. At Time.time 150, for example, the rate becomes 1.7, then 2.5, and the method
        // returns before 3.1. Before 60 seconds the Inspector value is kept. Time.time counts from
        // game start, not from scene load.
        if (Time.time < 60)
        {
            return;
        }
        GenerateRate = 1.7f;
        if (Time.time < 120)
        {
            return;
        }
        GenerateRate = 2.5f;
        if (Time.time < 180)
        {
            return;
        }
        GenerateRate = 3.1f;
        if (Time.time < 240)
        {
            return;
        }
        GenerateRate = 3.6f;
        if (Time.time < 300)
        {
            return;
        }
        GenerateRate = 4.2f;
    }
}
