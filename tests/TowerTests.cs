/*
 * Tests for the tower's health and the coloured bubble effects. Bubbles placed next to the origin
 * reach the tower within a frame. The private currentHealth and healthBar fields are read through
 * Field. Maximum health is 10, so each point of health is 0.1 of the health bar's fill.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TowerTests : World
{
    /// <summary>
    /// This is looked up again on each access, so it still works after Restart.
    /// </summary>
    static Image HealthBar => Field<Image>(Find<Tower>(), "healthBar");

    [Fact]
    public void RedBubbleExplodesAndItsDeathAreaPopsTheNeighboursForATenthOfASecond()
    {
        Game();
        var red = Place("Smallbubble_red", 3, 2);
        // The near bubble is about 1.12 units from the red one, and the far one is 3 units away.
        // Only the near one may be caught in the death area.
        var near = Place("Smallbubble", 4, 2.5f);
        var far = Place("Smallbubble", 3, -1);
        Click(red.transform.position);
        while (Named("VFX_Explosion(Clone)") == null) Frames(1);
        Assert.NotNull(Named("red_DeathArea(Clone)"));
        Frames(1);
        // The two deaths are the red bubble and its near neighbour.
        Assert.Equal(2, Logged("BubbleBase Death"));
        Wait(0.1f);
        Assert.Null(Named("red_DeathArea(Clone)"));
        Wait(0.9f);
        Assert.Null(Named("VFX_Explosion(Clone)"));
        Assert.True(near == null && far != null);
    }

    [Fact]
    public void GreenBubbleHealsTheTowerByTwoUpToItsMaximum()
    {
        Game();
        Place("Smallbubble", 0, 0.3f);
        Place("Minibubble", 0.3f, 0);
        Frames(1);
        // Two bubbles hit the tower, so health drops from 10 to 8 and the fill becomes 0.8.
        Assert.Equal(0.8f, HealthBar.fillAmount, 3);
        Click(Place("Smallbubble_green", 3, 2).transform.position);
        // The heal of two brings health back from 8 to 10.
        Assert.Equal(1f, HealthBar.fillAmount, 3);
        Click(Place("Smallbubble_green", -3, 2).transform.position);
        // A heal at full health stays capped at 10.
        Assert.Equal(10, Field<int>(Find<Tower>(), "currentHealth"));
        Assert.Equal(1f, HealthBar.fillAmount, 3);
    }

    [Fact]
    public void GoldenBubbleGivesTenMoreExperience()
    {
        Game();
        Click(Place("Smallbubble_golden", 3, 2).transform.position);
        Assert.Equal("Level: 1", Find<UIController>().ExperienceText.text);
        // A plain pop adds 1 to the slider, but one golden pop leaves it at 6 with the level still
        // 1.
        Assert.Equal(6f, Find<UIController>().ExperienceSlider.value);
    }

    [Fact]
    public void BubbleReachingTheTowerCostsOneHealthAndPops()
    {
        Game();
        var bubble = Place("Smallbubble", 0.5f, 0.2f);
        Frames(1);
        // A bubble that reaches the tower is logged as "over", not "Death", but it still plays the
        // pop sound and is removed.
        Assert.Equal(1, Logged("BubbleBase over"));
        Assert.Equal(0.9f, HealthBar.fillAmount, 3);
        Assert.Single(Engine.log, l => l.StartsWith("audio: Bubble"));
        Wait(0.35f);
        Assert.True(bubble == null);
        Assert.Empty(Bubbles());
    }

    [Fact]
    public void AtZeroHealthTheGameOverPanelShowsAndTimeStops()
    {
        Game();
        // Ten bubbles 0.05 units apart take the ten health points in one frame.
        for (int i = 0; i < 10; i++) Place("Smallbubble", 0.05f * i, 0);
        Frames(1);
        Assert.Equal(1, Logged("GameOver"));
        Assert.Equal(0f, HealthBar.fillAmount);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains(Commands.Screen(), l => l.StartsWith("ui Restart"));
        Assert.True(Named("GameOver").activeSelf && Named("Exit").activeInHierarchy);
        Run("press Restart");
        // Restart puts timeScale back to 1, removes the GameOver object and restores full health.
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Named("GameOver"));
        Assert.Equal(10, Field<int>(Find<Tower>(), "currentHealth"));
    }
}
