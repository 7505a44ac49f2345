using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : World
{
    [Fact]
    public void LongDragPlaysTheIntroAndLoadsTheGame()
    {
        Run("drag 400 500 900 500");
        Assert.Contains("distance:500", Engine.log);
        Assert.Equal("Cursor", Cursor.current.name);
        var startImage = GameObject.FindObjectOfType<StartSceneManager>();
        Wait(11.5f);
        Assert.Contains("scene: SampleScene", Commands.Screen());
    }
}
