// Stand-in for the Unity engine (Unity does not run here): the few types the scripts use, each
// doing its work plainly, and the frame loop that the host program drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        /// <summary>
        /// Only a null check, whereas in Unity a destroyed object also counts as false.
        /// </summary>
        public static implicit operator bool(Object exists) => exists is not null;
        /// <summary>
        /// Passing a component throws a cast error here, while Unity keeps that component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new();
        internal readonly List<Component> components = new();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently; Unity's default option logs an
            // error for a message with no receiver.
            foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Call(methodName, value);
        }
        /// <summary>
        /// A tag that no active object carries gives null here; Unity throws for a tag not defined
        /// in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.activeSelf && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<(float due, string method)> invokes = new();

        public void Invoke(string methodName, float time) => invokes.Add((Time.time + time, methodName));

        internal void Call(string method, object value = null)
        {
            var found = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            found?.Invoke(this, found.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    /// <summary>The engine's own part: scene loading and one frame of Awake, Start, Update and Invoke.</summary>
    internal static class Engine
    {
        internal static string[] scenes = { };
        internal static string scene, pending;
        internal static Action<string> build;
        internal static bool quit;

        static List<MonoBehaviour> Scripts(Func<MonoBehaviour, bool> which) =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(which).ToList();

        /// <summary>Runs one frame; true when it ended by loading a scene.</summary>
        internal static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var script in Scripts(s => !s.awoken)) { script.awoken = true; script.Call("Awake"); }
            foreach (var script in Scripts(s => s.enabled && !s.started)) { script.started = true; script.Call("Start"); }
            foreach (var script in Scripts(s => s.enabled)) script.Call("Update");
            foreach (var script in GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                foreach (var due in script.invokes.Where(i => i.due <= Time.time).ToList())
                {
                    script.invokes.Remove(due);
                    script.Call(due.method);
                }
            if (pending == null) return false;
            // Objects left behind are only dropped from the list: no OnDisable or OnDestroy runs,
            // unlike Unity.
            GameObject.all.RemoveAll(g => !g.kept);
            scene = pending;
            pending = null;
            build(scene);
            return true;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public struct Quaternion
    {
        internal N.Quaternion value;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion { value = N.Quaternion.Identity };

        /// <summary>Degrees about x, y and z, applied z first, then x, then y.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                var q = rotation.value;
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
                    Degrees(MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y))),
                    Degrees(MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z))));
            }
        }

        static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), angle * MathF.PI / 180);
            position = (N.Vector3)point + N.Vector3.Transform(position - (N.Vector3)point, turn);
            rotation.value = N.Quaternion.Concatenate(rotation.value, turn);
        }

        public void LookAt(Transform target)
        {
            var to = N.Vector3.Normalize(target.position - (N.Vector3)position);
            rotation.value = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(to.X, to.Z), -MathF.Asin(to.Y), 0);
        }
    }

    public static class Time
    {
        public static float deltaTime, timeScale = 1;
        internal static float time;
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> saved = new();
        public static int GetInt(string key) => saved.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => saved[key] = value;
    }

    public static class Application
    {
        public static int loadedLevel => Array.IndexOf(Engine.scenes, Engine.scene);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(Engine.scenes[index]);
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        /// <summary>
        /// Only sets the flag that stops the host's input loop; the current frame still finishes.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public static class Physics
    {
        internal static readonly HashSet<(int, int)> ignored = new();
        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((layer1, layer2));
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool freezeRotation;
    }

    public class Collider : Component { }

    public class Animator : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class ColorUtility
    {
        /// <summary>Reads "#RRGGBBAA".</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            // Only '#' and exactly eight hex digits parse here; Unity also takes #RGB, #RGBA,
            // #RRGGBB and colour names.
            if (htmlString?.Length != 9 || htmlString[0] != '#'
                || !uint.TryParse(htmlString.AsSpan(1), System.Globalization.NumberStyles.AllowHexSpecifier, null, out var rgba))
                return false;
            color = new Color((rgba >> 24) / 255f, (rgba >> 16 & 255) / 255f, (rgba >> 8 & 255) / 255f, (rgba & 255) / 255f);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
