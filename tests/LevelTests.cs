/*
 * Checks levelling and the ability offers, with experience given through the AddExp button or
 * ExperienceManager directly. The three offers are read from AbilityUIManager's ability1Data to
 * ability3Data fields and their images. Tests cover the need per level, the menu stopping time,
 * picking an offer, the Empty filler once few abilities remain, and the U key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : World
{
    static CursorAbilityManager Manager => Find<CursorAbilityManager>();
    static Dictionary<string, CursorAbility> Abilities => Field<Dictionary<string, CursorAbility>>(Manager, "cursorAbilities");
    static Slider Slider => Find<UIController>().ExperienceSlider;
    static CursorAbility Offer(int i) => Field<CursorAbility>(Find<AbilityUIManager>(), "ability" + i + "Data");
    static Image OfferImage(int i) => Field<Image>(Find<AbilityUIManager>(), "ability" + i);

    static void LevelUp()
    {
        // Five experience fill the first level's need of 5.
        for (int i = 0; i < 5; i++) Run("press AddExp");
    }

    [Fact]
    public void AddExpButtonGivesOneExperience()
    {
        Game();
        Run("press AddExp");
        Assert.Equal(1f, Slider.value);
        Assert.Equal(5f, Slider.maxValue);
    }

    [Fact]
    public void ReachingTheNeedLevelsUpStopsTimeAndOffersThreeDifferentAbilities()
    {
        Game();
        Frames(1);
        Assert.False(OfferImage(1).gameObject.activeSelf);
        LevelUp();
        Assert.Equal("Level: 1", Find<UIController>().ExperienceText.text);
        Assert.Equal(0f, Slider.value);
        // Each level resets the bar to 0 and raises the need by 5, here to 10, while time stops
        // for the choice.
        Assert.Equal(10f, Slider.maxValue);
        Assert.Equal(0f, Time.timeScale);
        var offers = new[] { Offer(1), Offer(2), Offer(3) };
        Assert.Equal(3, offers.Distinct().Count());
        Assert.DoesNotContain(offers, o => o is EmptyAbility);
        for (int i = 1; i <= 3; i++)
        {
            Assert.True(OfferImage(i).gameObject.activeSelf);
            Assert.Same(offers[i - 1].abilityImage, OfferImage(i).sprite);
            Assert.NotNull(OfferImage(i).sprite);
        }
    }

    [Fact]
    public void TheLevelStopsAtTheTablesLastRow()
    {
        Game();
        // Needs of 5, 10, … 45 sum to 5 × 45 = 225, exactly enough for level 9.
        ExperienceManager.Instance.AddExperience(5 * (1 + 2 + 3 + 4 + 5 + 6 + 7 + 8 + 9));
        Assert.Equal("Level: 9", Find<UIController>().ExperienceText.text);
        // The last row needs 50, so 53 more leaves 3 on a bar of 50 and the level stays at 9.
        ExperienceManager.Instance.AddExperience(53);
        Assert.Equal("Level: 9", Find<UIController>().ExperienceText.text);
        Assert.Equal(3f, Slider.value);
        Assert.Equal(50f, Slider.maxValue);
    }

    [Fact]
    public void PickingAnOfferUpgradesItClosesTheMenuAndLetsTimeRun()
    {
        Game();
        LevelUp();
        var picked = Offer(2);
        Run("press Ability2");
        Assert.Equal(1, picked.currentLevel);
        Assert.Single(Engine.log, l => l.EndsWith(" Level 1"));
        Assert.False(OfferImage(2).gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EmptyFillsTheOffersWhenTwoRemainAndPickingItChangesNothing()
    {
        Game();
        // Five upgrades apiece max these five abilities, leaving two of the seven upgradable, so
        // one of the three offers must be Empty.
        foreach (var name in new[] { "CursorAbility_RangUp", "CursorAbility_ForbidSplit", "CursorAbility_StabBall", "CursorAbility_Whirlpool", "CursorAbility_SpeedDown" })
            for (int i = 0; i < 5; i++) Manager.UpgradeAbility(Abilities[name]);
        LevelUp();
        var offers = new[] { Offer(1), Offer(2), Offer(3) };
        int empty = System.Array.FindIndex(offers, o => o is EmptyAbility) + 1;
        Assert.True(empty > 0);
        Assert.Equal("Empty", OfferImage(empty).sprite.name);
        var levels = Abilities.Values.Select(a => a.currentLevel).ToList();
        Run("press Ability" + empty);
        // Picking Empty leaves every level as it was yet still lets time run.
        Assert.Equal(levels, Abilities.Values.Select(a => a.currentLevel));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, Manager.CanUpgradeAbilities.Values.Count(a => a.currentLevel < a.maxLevel));
    }

    [Fact]
    public void KeyURaisesEveryAbilityOneLevelAndAMaxedOneStaysAndLeavesTheOffers()
    {
        Game();
        Run("key U");
        // One U press logs seven " Level 1" lines, one per ability.
        Assert.Equal(7, Engine.log.Count(l => l.EndsWith(" Level 1")));
        Run("key U", "key U", "key U");
        // RangUp stops at level 3 after four presses, with the cursor at its last scale of 1, and
        // drops out of both the upgradable table and the random offers.
        Assert.Equal(3, Abilities["CursorAbility_RangUp"].currentLevel);
        Assert.Equal(1f, Find<CursorController>().transform.localScale.x);
        Assert.False(Manager.CanUpgradeAbilities.ContainsKey("CursorAbility_RangUp"));
        Assert.DoesNotContain(Abilities["CursorAbility_RangUp"], Manager.GetRandomAbilities());
    }
}
