/*
 * Tests for the title scene, which run without Game(). They drive the mouse and keys with Run
 * command strings and read StartSceneManager's private panels through Field. They follow the
 * long-drag path from the growing start image, through the intro crossfade, to loading
 * SampleScene, and also cover the cursor, quitting and music that carries over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : World
{
    [Fact]
    public void LongDragGrowsTheStartImagePlaysTheIntroAndLoadsTheGame()
    {
        var title = Find<StartSceneManager>();
        var startPanel = Field<GameObject>(title, "startPanel");
        var startImage = startPanel.transform.GetChild(0);
        var intro = Field<GameObject>(title, "aniPanel").transform.Cast<Transform>().Select(t => t.GetComponent<Image>()).ToList();
        // The drag runs from x 400 to x 900, which gives the logged distance of 500.
        Run("move 400 500", "drag 400 500 900 500");
        Assert.Contains("distance:500", Engine.log);
        Wait(1);
        Assert.Equal(1f, startImage.localScale.x, 2);
        Wait(1);
        Assert.False(startPanel.activeSelf);
        Assert.True(intro[0].gameObject.activeInHierarchy);
        // The intro's images get their starting alphas, 1 and 0, only after two frames.
        Frames(2);
        Assert.Equal(1f, intro[0].color.a);
        Assert.Equal(0f, intro[1].color.a);
        Wait(3);
        Assert.True(intro[1].color.a > 0.5f && intro[0].color.a < 0.5f);
        Wait(6);
        // About eleven seconds pass after the drag before SampleScene is reported.
        Assert.Contains("scene: SampleScene", Commands.Screen());
    }

    [Fact]
    public void ASecondLongDragDuringTheIntroLeavesItsTimingAlone()
    {
        var intro = Field<GameObject>(Find<StartSceneManager>(), "aniPanel").transform.Cast<Transform>().Select(t => t.GetComponent<Image>()).ToList();
        Run("drag 400 500 900 500");
        Wait(0.5f);
        // The second drag comes 0.5 seconds in, and the check is made 4.6 seconds after the first
        // drag. The alphas must still be mid-fade and add up to 1 to one decimal place.
        Run("drag 400 500 900 500");
        Wait(4.1f);
        Assert.InRange(intro[1].color.a, 0.1f, 0.9f);
        Assert.Equal(1f, intro[0].color.a + intro[1].color.a, 1);
    }

    [Fact]
    public void ShortDragOnlyLogsItsDistance()
    {
        Run("drag 400 500 420 500", "wait 12");
        Assert.Contains("distance:20", Engine.log);
        // Substring(7) cuts off a seven-character prefix such as "scene: ", so "scene: StartScene"
        // becomes "StartScene".
        Assert.Equal("StartScene", Commands.Screen()[0].Substring(7));
        Assert.True(Field<GameObject>(Find<StartSceneManager>(), "startPanel").activeSelf);
    }

    [Fact]
    public void CursorShowsClickCursorWhileTheButtonIsHeld()
    {
        Run("move 100 100");
        Engine.MouseButton(true);
        // The cursor only changes on the frame after the button changes.
        Frames(1);
        Assert.Equal("ClickCursor", Cursor.current.name);
        Engine.MouseButton(false);
        Frames(1);
        Assert.Equal("Cursor", Cursor.current.name);
    }

    [Fact]
    public void EscapeOnTheTitleQuits()
    {
        Run("key Escape");
        Assert.Contains("Quit", Engine.log);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MusicStartsOnceAndTheTitlesPlayerPlaysOnInTheGame()
    {
        var music = AudioManager.Instance;
        Assert.Equal(1, Logged("audio: bgm1"));
        Engine.Load("SampleScene");
        Frames(1);
        // The same AudioManager instance is still there after the scene load, with no second copy
        // and no replay of bgm1.
        Assert.Same(music, AudioManager.Instance);
        Assert.Single(Engine.Objects, g => g.GetComponent<AudioManager>() != null);
        Assert.True(music.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, Logged("audio: bgm1"));
    }
}
