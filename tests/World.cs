using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world: the prefabs and scenes as player/ builds them, the title loaded.
/// </summary>
public abstract class World
{
    protected World()
    {
        Commands.realTime = false;
        Commands.Start();
    }

    /// <summary>Loads the game scene directly and runs its first frame; quiet stops the waves.</summary>
    protected static void Game(bool quiet = true)
    {
        Engine.Load("SampleScene");
        Frames(1);
        Find<BubbleManager>().enabled = !quiet;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    protected static void Wait(float seconds) => Frames((int)System.Math.Round(seconds * 60));

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);

    /// <summary>Places a bubble from its prefab, aimed at the tower, as BubbleManager.Generate does.</summary>
    protected static BubbleBase Place(string prefab, float x, float y)
    {
        var go = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Bubble/" + prefab), new Vector2(x, y), Quaternion.identity);
        var bubble = go.GetComponent<BubbleBase>();
        bubble.SetMoveDirection((Vector2.zero - new Vector2(x, y)).normalized);
        bubble.GameObject = go;
        return bubble;
    }

    /// <summary>Clicks through player/ at the screen point of a world position.</summary>
    protected static void Click(Vector2 world)
    {
        var p = Camera.main.WorldToScreenPoint(world);
        Run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", p.x, p.y));
    }

    /// <summary>The active object of that name, or null.</summary>
    protected static GameObject Named(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    protected static List<GameObject> Bubbles() => Engine.Objects.Where(g => g.tag == "Bubble").ToList();

    protected static int Logged(string line) => Engine.log.Count(l => l == line);
}
