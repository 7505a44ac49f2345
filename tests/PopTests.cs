/*
 * Tests for popping bubbles by clicking, driven through World. Each test starts a game with Game()
 * and puts prefabs at world coordinates with Place. It then clicks, advances time with Wait, and
 * checks the log, the experience slider and which bubbles are left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopTests : World
{
    [Fact]
    public void ClickPopsTheBubbleUnderTheCursorForExperienceASoundAndThePop()
    {
        Game();
        var bubble = Place("Smallbubble", 3, 2);
        Click(new Vector2(3, 2));
        // The death is logged as soon as the click lands, but the object lives on until the 0.35
        // second wait, so both checks are needed.
        Assert.Equal(1, Logged("BubbleBase Death"));
        Assert.Single(Engine.log, l => l.StartsWith("audio: Bubble"));
        Assert.Equal(1f, Find<UIController>().ExperienceSlider.value);
        Assert.True(bubble.gameObject.activeSelf && bubble != null);
        Wait(0.35f);
        Assert.True(bubble == null);
    }

    [Fact]
    public void ClickOnEmptySpacePopsNothing()
    {
        Game();
        var bubble = Place("Smallbubble", 3, 2);
        // The click is 0.7 units from the bubble's centre at x 3, so this only passes while the
        // hit area is smaller than that.
        Click(new Vector2(2.3f, 2));
        Wait(0.5f);
        Assert.Equal(0, Logged("BubbleBase Death"));
        Assert.True(bubble != null);
    }

    [Fact]
    public void ABubbleHitAgainWhilePoppingRewardsOnce()
    {
        Game();
        Place("Mediumbubble", 3, 2);
        Click(new Vector2(3, 2));
        // The second click comes before the first pop has finished, so it must not log another
        // death, add experience or cause a second split.
        Click(new Vector2(3, 2));
        Assert.Equal(1, Logged("BubbleBase Death"));
        Assert.Equal(1f, Find<UIController>().ExperienceSlider.value);
        Wait(0.35f);
        Assert.Equal(2, Bubbles().Count);
    }

    [Theory]
    [InlineData("Giantbubble", "LargeBubble(Clone)", typeof(BigBubble))]
    [InlineData("Bigbubble", "MediumBubble(Clone)", typeof(MediumBubble))]
    [InlineData("Mediumbubble", "NormalBubble(Clone)", typeof(SmallBubble))]
    public void PoppedPlainBubbleSplitsInTwoWhereItWas(string prefab, string child, System.Type childType)
    {
        Game();
        var bubble = Place(prefab, 3, 2);
        Click(new Vector2(3, 2));
        // The position is read before the wait, because the bubble is destroyed during it.
        var at = bubble.transform.position;
        Wait(0.35f);
        var children = Bubbles();
        Assert.Equal(2, children.Count);
        Assert.All(children, c =>
        {
            Assert.Equal(child, c.name);
            Assert.IsType(childType, c.GetComponent<BubbleBase>());
            Assert.True(((Vector2)(c.transform.position - at)).magnitude < 0.3f);
            // A negative dot product means the child heads back against its position vector. For
            // example, a child at (3, 2) moving along (-1, 0) gives -3.
            Assert.True(Vector2Dot(c.GetComponent<BubbleBase>().moveDirection, c.transform.position) < 0);
            Assert.Same(c, c.GetComponent<BubbleBase>().GameObject);
        });
    }

    [Fact]
    public void SmallMiniColouredAndUnsplittableBubblesLeaveNothing()
    {
        Game();
        var bubbles = new[] { Place("Smallbubble", -4, 2), Place("Minibubble", -2, 2), Place("Mediumbubble_blue", 0, 3), Place("Mediumbubble", 2, 2) };
        // Setting fenlie to false is what makes this plain Mediumbubble leave nothing, while the
        // split test above expects two children from the same prefab.
        bubbles[3].fenlie = false;
        foreach (var b in bubbles) Click(b.transform.position);
        Wait(0.4f);
        Assert.Equal(4, Logged("BubbleBase Death"));
        Assert.Empty(Bubbles());
    }

    /// <summary>
    /// Vector3 arguments convert to Vector2 and lose z, so only x and y count.
    /// </summary>
    static float Vector2Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
}
