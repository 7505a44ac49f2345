/*
 * Exercises each cursor ability in a running game by raising it through the manager's own table
 * and then checking the values it sets and which bubbles its effect pops. Abilities that fire on a
 * chance are forced by seeding Random with Lucky just before a press. Targets are frozen with
 * Still so they take no draws that would shift the seeded sequence. Outcomes are read from the
 * log, from positions and scales, and from destroyed objects comparing equal to null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class AbilityTests : World
{
    static void Upgrade(string ability, int levels = 1)
    {
        var manager = Find<CursorAbilityManager>();
        // The key is the name with a CursorAbility_ prefix, so "RangUp" reads
        // "CursorAbility_RangUp"; a name with no entry throws KeyNotFoundException, and each pass
        // upgrades once.
        for (int i = 0; i < levels; i++) manager.UpgradeAbility(Field<Dictionary<string, CursorAbility>>(manager, "cursorAbilities")["CursorAbility_" + ability]);
    }

    /// <summary>A bubble held still, so that it draws no random numbers.</summary>
    static BubbleBase Still(string prefab, float x, float y)
    {
        var bubble = Place(prefab, x, y);
        bubble.enabled = false;
        return bubble;
    }

    /// <summary>Seeds Random so that the next roll falls under every ability's chance.</summary>
    static void Lucky()
    {
        int seed = 0;
        // Seeds 1, 2, 3 and so on are tried until one gives a first draw under 0.05, and seeding
        // it again rewinds so the game's next roll gets that low value instead of the one just
        // used up.
        do Random.InitState(++seed); while (Random.Range(0f, 1f) >= 0.05f);
        Random.InitState(seed);
    }

    /// <summary>A lucky click at (2, 0) that brings the ability's object about.</summary>
    static GameObject Trigger(string name)
    {
        Lucky();
        Press();
        return Named(name + "(Clone)");
    }

    /// <summary>
    /// The button is held for one frame and released for one, so the game sees the press and the
    /// release in separate updates at the pointer's current position.
    /// </summary>
    static void Press()
    {
        Engine.MouseButton(true);
        Frames(1);
        Engine.MouseButton(false);
        Frames(1);
    }

    [Fact]
    public void RangUpGrowsTheClickRadiusAndTheCursorAndPopsWithinItOnly()
    {
        Game();
        var cursor = Find<CursorController>();
        var radii = new List<float> { Field<float>(cursor, "attackRangeRadius") };
        for (int i = 0; i < 3; i++)
        {
            Upgrade("RangUp");
            radii.Add(Field<float>(cursor, "attackRangeRadius"));
            Assert.Equal(radii.Last(), cursor.transform.localScale.x);
        }
        Assert.Equal(new[] { 0.2f, 0.4f, 0.8f, 1.0f }, radii);
        // The two bubbles sit 1.2 and 1.3 from the click at (2, 0), so only 0.1 separates popped
        // from spared at the edge of the reach.
        var near = Still("Smallbubble", 2, 1.2f);
        var far = Still("Smallbubble", 2, -1.3f);
        Click(new Vector2(2, 0));
        Wait(0.35f);
        Assert.True(near == null && far != null);
    }

    [Fact]
    public void ForbidSplitStopsAClickedMediumFromSplittingWhenItsRollFallsUnder()
    {
        Game();
        var chances = new List<float>();
        for (int i = 0; i < 3; i++)
        {
            Upgrade("ForbidSplit");
            chances.Add(Find<CursorController>().forbidSpiltProbability);
        }
        Assert.Equal(new[] { 0.1f, 0.15f, 0.2f }, chances);
        var bubble = Still("Mediumbubble", 2, 1);
        // The pointer is set by screen pixel before the seeded press; one forbidSpilt line and an
        // empty bubble list mean the medium popped without leaving pieces.
        Run("move 1152 594");
        Lucky();
        Press();
        Assert.Equal(1, Logged("forbidSpilt"));
        Wait(0.35f);
        Assert.Empty(Bubbles());
    }

    [Fact]
    public void CircleAttackPointsCircleTheCursorGrowAndPopWhatIsInTheirRange()
    {
        Game();
        Run("move 960 540");
        Upgrade("CircleAttackPonit");
        var point = Named("CircleAttackPonit(Clone)");
        // With the pointer at pixel (960, 540) the first point starts 2 to the right, and one
        // second later it sits at (0, 2), a quarter turn counter-clockwise on the same radius.
        Assert.Equal(2f, point.transform.position.x, 3);
        Wait(1);
        Assert.Equal(2f, point.transform.position.y, 1);
        Assert.Equal(0f, point.transform.position.x, 1);
        Upgrade("CircleAttackPonit");
        Assert.Equal(0.2f, point.transform.localScale.x);
        Upgrade("CircleAttackPonit");
        var points = Engine.Objects.Where(g => g.name == "CircleAttackPonit(Clone)").ToList();
        // At level 3 the two points lie 4 apart, across the radius-2 circle; at level 5 three
        // evenly spaced points are 2 × 2 × sin 60° ≈ 3.46 apart.
        Assert.Equal(4f, ((Vector2)(points[0].transform.position - points[1].transform.position)).magnitude, 3);
        Upgrade("CircleAttackPonit", 2);
        points = Engine.Objects.Where(g => g.name == "CircleAttackPonit(Clone)").ToList();
        Assert.Equal(3, points.Count);
        Assert.All(points, p => Assert.Equal(0.4f, p.transform.localScale.x));
        Assert.Equal(3.46f, ((Vector2)(points[1].transform.position - points[2].transform.position)).magnitude, 2);
        var hit = Still("Smallbubble", points[1].transform.position.x, points[1].transform.position.y);
        var missed = Still("Smallbubble", 1, 1);
        Press();
        Assert.Equal(1, Logged("BubbleBase Death"));
        Wait(0.35f);
        Assert.True(hit == null && missed != null);
    }

    [Fact]
    public void AttackAgainStrikesARandomPointNearTheOriginHalfASecondLater()
    {
        Game();
        Run("move 960 540");
        Upgrade("AttackAgain");
        Lucky();
        Press();
        // Seeding 7 and drawing here predicts the point the strike will draw, and seeding 7 again
        // leaves that same draw for the game; the frozen bubbles take none in between.
        Random.InitState(7);
        var point = Random.insideUnitCircle * 4;
        Random.InitState(7);
        var hit = Still("Smallbubble", point.x, point.y);
        var missed = Still("Smallbubble", point.x + 0.5f, point.y);
        Frames(1);
        Assert.Equal(0, Logged("BubbleBase Death"));
        // The test sleeps half a second of real time, then steps single frames 10 ms apart, up to
        // 300 tries, until the delayed strike's death is logged.
        Thread.Sleep(500);
        for (int i = 0; i < 300 && Logged("BubbleBase Death") == 0; i++)
        {
            Thread.Sleep(10);
            Frames(1);
        }
        Assert.Equal(1, Logged("BubbleBase Death"));
        Wait(0.35f);
        Assert.True(hit == null && missed != null);
    }

    [Fact]
    public void SpeedDownZoneSlowsTheBubblesInsideUntilTheyLeaveOrItEnds()
    {
        Game();
        Upgrade("SpeedDown");
        var bubble = Place("Mediumbubble", 2.7f, 0);
        var small = Place("Smallbubble", 2.6f, 0);
        var mini = Place("Minibubble", 2.6f, 0);
        // Unlike Still, these bubbles run one enabled frame before being frozen.
        Frames(1);
        bubble.enabled = small.enabled = mini.enabled = false;
        Run("move 1160 540");
        var zone = Trigger("SpeedDownArea");
        Assert.Equal(2f, zone.transform.position.x, 2);
        Assert.Equal(0.6f, zone.transform.localScale.x, 3);
        // Inside the zone speed is scaled by 0.85, so the medium goes from 1 to 0.85 and the small
        // from 2 to 1.7.
        Assert.Equal(0.85f, bubble.speed, 3);
        Assert.Equal(0.85f, bubble.speedtime, 3);
        Assert.Equal(1.7f, small.speed, 3);
        bubble.transform.position = small.transform.position = mini.transform.position = new Vector3(5, 0, 0);
        // Moving all three out restores their own values, small (2, 1) and mini (1, 2), and moving
        // them back in slows them again.
        Frames(1);
        Assert.Equal(1f, bubble.speed);
        Assert.Equal((2f, 1f), (small.speed, small.speedtime));
        Assert.Equal((1f, 2f), (mini.speed, mini.speedtime));
        bubble.transform.position = small.transform.position = mini.transform.position = new Vector3(2.7f, 0, 0);
        Frames(1);
        Assert.Equal(0.85f, bubble.speed, 3);
        Wait(3);
        Assert.Null(Named("SpeedDownArea(Clone)"));
        Assert.Equal(1f, bubble.speed);
        Assert.Equal((2f, 1f), (small.speed, small.speedtime));
        Assert.Equal((1f, 2f), (mini.speed, mini.speedtime));
    }

    [Fact]
    public void StabBallPopsWhatTouchesItEveryHalfSecondUntilItEnds()
    {
        Game();
        Upgrade("StabBall");
        Run("move 1160 540");
        // The ball at x = 2 has scale 2; the bubble at 3 touches it and the one at 3.6 does not.
        var touching = Still("Mediumbubble", 3, 0);
        var apart = Still("Mediumbubble", 3.6f, 0);
        var ball = Trigger("StabBall");
        Assert.Equal(2f, ball.transform.localScale.x);
        Assert.Equal(0, Logged("BubbleBase Death"));
        Wait(0.5f);
        Assert.Equal(1, Logged("BubbleBase Death"));
        Wait(0.35f);
        Assert.True(touching == null && apart != null);
        Wait(2.2f);
        Assert.True(ball == null);
    }

    [Fact]
    public void WhirlpoolPullsTheBubblesInsideTowardItsCentreUntilItEnds()
    {
        Game();
        Upgrade("Whirlpool");
        Run("move 1160 540");
        var inside = Still("Mediumbubble", 2.8f, 0.5f);
        var outside = Still("Mediumbubble", 4, 0);
        var whirlpool = Trigger("Whirlpool");
        Assert.Equal(2f, whirlpool.transform.localScale.x);
        Wait(1);
        // The inside bubble at (2.8, 0.5) moves with negative x and y, toward the centre (2, 0),
        // while the one at (4, 0) stays at rest.
        var pull = inside.GetComponent<Rigidbody2D>().velocity;
        Assert.True(pull.x < 0 && pull.y < 0);
        Assert.Equal(0f, outside.GetComponent<Rigidbody2D>().velocity.magnitude);
        Wait(2.1f);
        Assert.True(whirlpool == null);
    }
}
