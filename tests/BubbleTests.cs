/*
 * Watches bubble waves in a running game: one test seeds Random, steps twenty seconds frame by
 * frame and checks each bubble in the first frame it is seen, and the other checks the spawn rate
 * after a minute.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BubbleTests : World
{
    [Fact]
    public void WavesSpawnInTheStripsOutsideTheScreenAndDriftSpinningTowardTheTower()
    {
        Random.InitState(4);
        Game(quiet: false);
        var seen = new System.Collections.Generic.HashSet<GameObject>();
        for (int frame = 0; frame < 20 * 60; frame++)
        {
            Frames(1);
            foreach (var go in Bubbles().Where(seen.Add))
            {
                var p = go.transform.position;
                // New bubbles appear off screen, in the band 9.5 to 12 from the origin in x or 5.3
                // to 6.8 in y.
                Assert.True(System.Math.Abs(p.x) >= 9.5f && System.Math.Abs(p.x) <= 12 || System.Math.Abs(p.y) >= 5.3f && System.Math.Abs(p.y) <= 6.8f);
                var aim = go.GetComponent<BubbleBase>().moveDirection;
                // A zero 2D cross product of heading and position puts the heading on the line
                // through the origin, and a negative dot product points it toward the origin.
                Assert.Equal(0f, aim.x * p.y - aim.y * p.x, 1);
                Assert.True(aim.x * p.x + aim.y * p.y < 0);
            }
        }
        Assert.True(seen.Count >= 8, "bubbles: " + seen.Count);
        Assert.Contains(Commands.Screen(), l => l.StartsWith("object ") && l.Contains("bubble(Clone)"));
        Find<BubbleManager>().enabled = false;
        var bubbles = Bubbles();
        var before = bubbles.ToDictionary(b => b, b => ((Vector2)b.transform.position).magnitude);
        Wait(2);
        Assert.All(bubbles, b => Assert.True(((Vector2)b.transform.position).magnitude < before[b]));
        Assert.All(bubbles, b => Assert.True(b.transform.eulerAngles.z > 0));
    }

    [Fact]
    public void RateStepsUpAfterSixtySeconds()
    {
        Game();
        var manager = Find<BubbleManager>();
        manager.enabled = true;
        // The tower's collider is off, so bubbles reaching it during the 62 seconds meet nothing.
        Find<Tower>().GetComponent<CircleCollider2D>().enabled = false;
        Wait(62);
        Assert.Equal(1.7f, manager.GenerateRate);
    }
}
