using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part that the scenes and prefabs would: builds them in code on the stand-in
/// and registers them at the names and paths the scripts load.
/// </summary>
public static class Scenes
{
    static readonly string[] colours = { "", "_red", "_green", "_golden", "_blue" };
    static readonly (string size, Type type, float radius)[] sizes =
    {
        ("Mini", typeof(MiniBubble), 0.15f), ("Small", typeof(SmallBubble), 0.25f), ("Medium", typeof(MediumBubble), 0.4f),
        ("Big", typeof(BigBubble), 0.6f), ("Giant", typeof(GiantBubble), 0.8f),
    };

    /// <summary>Registers every prefab and both scenes in the current (fresh) world.</summary>
    public static void Build()
    {
        for (int type = 0; type < colours.Length; type++)
            foreach (var s in sizes)
                Engine.RegisterPrefab("Prefabs/Bubble/" + s.size + "bubble" + colours[type], Bubble(s.size + "bubble" + colours[type], s.type, s.radius, type));
        Engine.RegisterPrefab("Prefabs/Bubble/putong/NormalBubble", Bubble("NormalBubble", typeof(SmallBubble), 0.25f, 0));
        Engine.RegisterPrefab("Prefabs/Bubble/putong/MediumBubble", Bubble("MediumBubble", typeof(MediumBubble), 0.4f, 0));
        Engine.RegisterPrefab("Prefabs/Bubble/putong/LargeBubble", Bubble("LargeBubble", typeof(BigBubble), 0.6f, 0));

        var explosion = new GameObject("VFX_Explosion");
        explosion.AddComponent<VFX_Explosion>();
        var particles = Child<ParticleSystem>("Particles", explosion);
        particles.main.duration = 1f;
        Engine.RegisterPrefab("Prefabs/VFX_Explosion", explosion);
        Engine.RegisterPrefab("Prefabs/red_DeathArea", Area<red_DeathArea>(1.5f).gameObject);
        var point = new GameObject("CircleAttackPonit");
        point.AddComponent<CircleAttackPointController>().enemyLayer = LayerMask.GetMask("Default");
        Engine.RegisterPrefab("Prefabs/CircleAttackPonit", point);
        Engine.RegisterPrefab("Prefabs/SpeedDownArea", Area<SpeedDownArea>(1f).gameObject);
        Engine.RegisterPrefab("Prefabs/StabBall", Area<StabBallController>(0.5f).gameObject);
        Engine.RegisterPrefab("Prefabs/Whirlpool", Area<WhirlpoolController>(0.5f).gameObject);

        Engine.RegisterScene("StartScene", StartScene);
        Engine.RegisterScene("SampleScene", SampleScene);
    }

    static GameObject Bubble(string name, Type type, float radius, int colour)
    {
        var go = new GameObject(name) { tag = "Bubble" };
        ((BubbleBase)go.AddComponent(type)).type = colour;
        go.AddComponent<CircleCollider2D>().radius = radius;
        go.AddComponent<Rigidbody2D>();
        var animator = go.AddComponent<Animator>();
        animator.trigger = "Boom";
        animator.length = 0.3f;
        animator.animationEvent = "OnDeathAnimationEnd";
        return go;
    }

    static T Area<T>(float radius) where T : Component
    {
        var go = new GameObject(typeof(T).Name.Replace("Controller", ""));
        var circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
        return go.AddComponent<T>();
    }

    static T Child<T>(string name, GameObject parent) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        return go.AddComponent<T>();
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static void Common()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>().orthographicSize = 5.4f;
        camera.transform.position = new Vector3(0, 0, -10);
        new GameObject("AudioManager").AddComponent<AudioManager>();
    }

    static void StartScene()
    {
        Common();
        var manager = new GameObject("StartSceneManager").AddComponent<StartSceneManager>();
        var startPanel = new GameObject("StartPanel");
        Child<Image>("StartImage", startPanel).transform.localScale = new Vector3(0.5f, 0.5f, 1);
        var aniPanel = new GameObject("AniPanel");
        for (int i = 1; i <= 3; i++) Child<Image>("Intro" + i, aniPanel);
        aniPanel.SetActive(false);
        Set(manager, "startPanel", startPanel);
        Set(manager, "aniPanel", aniPanel);
    }

    static void SampleScene()
    {
        Common();
        var bubbles = new GameObject("BubbleManager").AddComponent<BubbleManager>();
        foreach (var s in sizes)
            foreach (var colour in colours)
                Set(bubbles, s.size + "bubble" + colour, Resources.Load<GameObject>("Prefabs/Bubble/" + s.size + "bubble" + colour));
        bubbles.Position = Vector2.zero;

        var canvas = new GameObject("Canvas");
        var tower = new GameObject("Tower");
        var towerScript = tower.AddComponent<Tower>();
        Set(towerScript, "maxHealth", 10);
        Set(towerScript, "currentHealth", 10);
        Set(towerScript, "maxLevel", 10);
        Set(towerScript, "healthBar", Child<Image>("HealthBar", canvas));
        tower.AddComponent<GuardianPoint>();
        var trigger = tower.AddComponent<CircleCollider2D>();
        trigger.radius = 0.5f;
        trigger.isTrigger = true;

        var cursor = new GameObject("Cursor");
        cursor.AddComponent<CursorController>();
        cursor.AddComponent<CursorAbilityManager>();
        var abilityMenu = cursor.AddComponent<AbilityUIManager>();
        for (int i = 1; i <= 3; i++)
        {
            var image = Child<Image>("Ability" + i, canvas);
            Set(abilityMenu, "ability" + i, image);
            Set(abilityMenu, "abilityButton" + i, image.gameObject.AddComponent<Button>());
        }

        var ui = new GameObject("UIController").AddComponent<UIController>();
        ui.ExperienceSlider = Child<Slider>("ExperienceSlider", canvas);
        ui.ExperienceText = Child<TextMeshProUGUI>("ExperienceText", canvas);
        var timer = new GameObject("CountdownTimer").AddComponent<CountdownTimer>();
        timer.timerText = Child<TextMeshProUGUI>("TimerText", canvas);
        timer.timerText.text = "05:00";

        var game = new GameObject("GameManager");
        var restart = game.AddComponent<RestartManager>();
        var exit = game.AddComponent<ExitManager>();
        game.AddComponent<GameOverManager>().GameOver = Panel("GameOver", canvas, ("Restart", restart.RestartGame), ("Exit", exit.ExitGame));
        game.AddComponent<GameVictoryManager>().GameVictory = Panel("GameVictory", canvas, ("Restart", restart.RestartGame), ("Exit", exit.ExitGame));
        var pause = new GameObject("PauseManager").AddComponent<PauseManager>();
        pause.pauseMenu = Panel("PauseMenu", canvas, ("Resume", pause.TogglePause), ("Restart", restart.RestartGame), ("Exit", exit.ExitGame));
        var addExp = Child<Button>("AddExp", canvas);
        addExp.onClick.AddListener(addExp.gameObject.AddComponent<ButtonClickHandler>().OnButtonClick);
    }

    static GameObject Panel(string name, GameObject canvas, params (string name, UnityAction click)[] buttons)
    {
        var panel = new GameObject(name);
        panel.transform.SetParent(canvas.transform);
        foreach (var b in buttons) Child<Button>(b.name, panel).onClick.AddListener(b.click);
        panel.SetActive(false);
        return panel;
    }
}
