// A plain stand-in for the Unity engine's modules (input, camera, resources, 2D physics, animation,
// particles, audio, scenes, UI and events), not Unity itself: only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, U = 117 }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode? key;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode code) => key == code;

        internal static void EndFrame()
        {
            down = up = false;
            key = null;
        }
    }

    public static class Cursor
    {
        /// <summary>The texture last set, which player/ shows.</summary>
        public static Texture2D current { get; internal set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float unit => orthographicSize * 2 / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Resources
    {
        static readonly Type[] fileTypes = { typeof(Sprite), typeof(Texture2D), typeof(AudioClip) };

        /// <summary>A prefab that player/ registered at the path, else Assets/Resources/path.* as a blank asset, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.assets.TryGetValue(path, out var prefab)) return prefab as T;
            string key = typeof(T).Name + ":" + path;
            if (!Engine.assets.TryGetValue(key, out var asset))
            {
                var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
                bool found = Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0;
                asset = found && fileTypes.Contains(typeof(T)) ? (Object)Activator.CreateInstance(typeof(T)) : null;
                if (asset != null) asset.name = Path.GetFileName(path);
                Engine.assets[key] = asset;
            }
            return asset as T;
        }
    }

    public static class Application
    {
        public static string dataPath => Path.Combine(Engine.Root, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static void Quit() => Engine.quit = true;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Engine.Components<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.enabled && c.Meets(point, radius)).ToArray();
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual float reach => 0f;

        internal bool Meets(Vector2 center, float radius) => ((Vector2)transform.position - center).magnitude <= reach + radius;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float reach => radius * transform.scale2D;
    }

    /// <summary>No gravity and no drag: a body keeps the velocity that forces give it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>One state, played by its trigger; when its length has passed it calls its event on the object.</summary>
    public class Animator : Behaviour
    {
        public string trigger, animationEvent;
        public float length;
        float played = -1f;

        public void SetTrigger(string name)
        {
            if (name == trigger && played < 0) played = 0f;
        }

        internal void Tick(float deltaTime)
        {
            if (played < 0 || played > length) return;
            played += deltaTime;
            if (played < length) return;
            played = float.PositiveInfinity;
            Engine.SendAll(gameObject, animationEvent);
        }
    }

    public class ParticleSystem : Component
    {
        public MainModule main;

        public struct MainModule
        {
            public float duration;
        }
    }

    public class AudioClip : Object { }

    /// <summary>There is no sound device: each clip that starts prints "audio: name".</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            time = 0f;
            isPlaying = true;
            Engine.Print("audio: " + clip.name);
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null) Engine.Print("audio: " + clip.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        float fill = 1f;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1f, value;
    }
}
