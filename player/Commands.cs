using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player: loads the title scene, then feeds the commands typed on stdin, one a line, to the
/// stand-in engine and runs its frames, until the input ends or the game quits.
/// </summary>
public static class Commands
{
    /// <summary>Frames run at the real pace of 60 a second, so that Task.Delay agrees with the game's timers.</summary>
    public static bool realTime;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        realTime = true;
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>A fresh world with the prefabs and scenes registered and the title scene loaded.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Build();
        Engine.Load("StartScene");
    }

    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float N(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    break;
                case "move":
                    Move(N(1), N(2));
                    break;
                case "click":
                    Move(N(1), N(2));
                    Button(true);
                    Button(false);
                    break;
                case "drag":
                    Move(N(1), N(2));
                    Button(true);
                    Move(N(3), N(4));
                    Button(false);
                    break;
                case "key":
                    Engine.Key(Enum.Parse<KeyCode>(w[1]));
                    Frames(1);
                    break;
                case "press":
                    var button = Engine.Objects.Where(g => g.name == w[1]).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);
                    if (button == null) Console.WriteLine("no active button " + w[1]);
                    else Engine.Press(button);
                    Frames(1);
                    break;
                case "wait":
                    Frames((int)Math.Round(N(1) * 60));
                    break;
                case "screen":
                    Screen().ForEach(Console.WriteLine);
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("not a command: " + line + " (move X Y, click X Y, drag X1 Y1 X2 Y2, key NAME, press NAME, wait S, screen)");
        }
    }

    static void Move(float x, float y)
    {
        Engine.Mouse(x, y);
        Frames(1);
    }

    static void Button(bool pressed)
    {
        Engine.MouseButton(pressed);
        Frames(1);
    }

    static void Frames(int count)
    {
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= count && !Engine.quit; i++)
        {
            Engine.Step();
            long ahead = i * 1000L / 60 - clock.ElapsedMilliseconds;
            if (realTime && ahead > 0) Thread.Sleep((int)ahead);
        }
    }

    /// <summary>What a player would see: the scene, the objects made from prefabs, the UI and the cursor.</summary>
    public static List<string> Screen()
    {
        var lines = new List<string> { "scene: " + SceneManager.GetActiveScene().name };
        var camera = Camera.main;
        foreach (var go in Engine.Objects)
        {
            if (go.name.EndsWith("(Clone)") && camera != null)
            {
                var p = camera.WorldToScreenPoint(go.transform.position);
                lines.Add($"object {go.name} at {p.x:F0} {p.y:F0}");
            }
            var parts = new List<string>();
            if (go.GetComponent<TMP_Text>() is TMP_Text text) parts.Add($"text \"{text.text}\"");
            if (go.GetComponent<Slider>() is Slider slider) parts.Add($"value {slider.value} of {slider.maxValue}");
            if (go.GetComponent<Image>() is Image image)
                parts.Add($"fill {image.fillAmount:0.##} alpha {image.color.a:0.##} sprite {image.sprite?.name ?? "none"}");
            if (go.GetComponent<Button>() != null) parts.Add("button");
            if (parts.Count > 0) lines.Add("ui " + go.name + ": " + string.Join(", ", parts));
        }
        lines.Add("cursor: " + (Cursor.current?.name ?? "none"));
        return lines;
    }
}
