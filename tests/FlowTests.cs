/*
 * Checks the game's flow around the countdown, pause menu, restart and exit, loading the scene and
 * driving it with Run's key and button commands, which run in the order given.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlowTests : World
{
    static string Timer => Find<CountdownTimer>().timerText.text;
    static AudioSource Music => AudioManager.Instance.GetComponent<AudioSource>();

    [Fact]
    public void CountdownReadsFiveMinutesAndCountsDown()
    {
        Engine.Load("SampleScene");
        Assert.Equal("05:00", Timer);
        Wait(1);
        Assert.Equal("04:59", Timer);
        Wait(1);
        Assert.Equal("04:58", Timer);
    }

    [Fact]
    public void AtZeroVictoryShowsItsPanelAndTimeStops()
    {
        Engine.Load("SampleScene");
        // With one minute set, 59.9 seconds is not enough and 0.2 more crosses zero, pinning
        // victory to the moment the timer ends.
        Find<CountdownTimer>().minutes = 1;
        Find<BubbleManager>().enabled = false;
        Wait(59.9f);
        Assert.Equal(0, Logged("GameVictory"));
        Assert.Null(Named("GameVictory"));
        Wait(0.2f);
        Assert.Equal(1, Logged("GameVictory"));
        Assert.Equal("00:00", Timer);
        Assert.NotNull(Named("Exit"));
        Assert.Equal(0f, Time.timeScale);
        Run("press Restart");
        Assert.Equal("05:00", Timer);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Named("GameVictory"));
    }

    [Fact]
    public void EscapePausesTimeBubblesTimerAndMusicAndEscapeOrResumeResumes()
    {
        Game();
        var bubble = Place("Smallbubble", 3, 2);
        Wait(1);
        Run("key Escape");
        Assert.True(Named("PauseMenu").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Music.isPlaying);
        // Bubble position, timer text and music position are saved while paused, to show that a
        // second of waiting changes none of them.
        var (at, timer, played) = (bubble.transform.position, Timer, Music.time);
        Wait(1);
        Assert.Equal(at.x, bubble.transform.position.x);
        Assert.Equal(timer, Timer);
        Run("key Escape");
        Assert.Null(Named("PauseMenu"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Music.isPlaying);
        // The music resumes within 0.05 s of where it stopped instead of starting over.
        Assert.InRange(Music.time, played, played + 0.05f);
        Run("key Escape", "press Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Named("PauseMenu"));
    }

    [Fact]
    public void RestartReloadsTheGameSceneAndTheGamePlaysOnAsBefore()
    {
        Game(quiet: false);
        Place("Smallbubble", 0, 0.3f);
        // A bubble beside the tower, one experience and three seconds of play give the restart
        // state to clear.
        Run("press AddExp", "wait 3");
        var oldTower = Find<Tower>();
        Run("key Escape", "press Restart");
        Assert.True(oldTower == null);
        Assert.Equal("SampleScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Bubbles());
        Assert.Equal("05:00", Timer);
        Assert.Equal(1f, Time.timeScale);
        // bgm1 is logged once per scene load, so two lines mean the music started again with the
        // reloaded scene.
        Assert.Equal(2, Logged("audio: bgm1"));
        Assert.Equal(10, Field<int>(Find<Tower>(), "currentHealth"));
        Frames(1);
        Find<BubbleManager>().enabled = false;
        Click(Place("Smallbubble", 3, 2).transform.position);
        // After the reload one popped bubble shows one experience at level 0, so nothing from
        // before the restart carried over.
        Assert.Equal(1f, Find<UIController>().ExperienceSlider.value);
        Assert.Equal("Level: 0", Find<UIController>().ExperienceText.text);
    }

    [Fact]
    public void ExitQuits()
    {
        Game();
        Run("key Escape", "press Exit");
        Assert.True(Engine.quit);
    }
}
