// A plain stand-in for the Unity engine, which can't run here: objects, scripts, transforms, input,
// time and the engine's frame, written from what the scripts in src/ and the example call.
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public enum KeyCode { E }

    public static class Time
    {
        public static float timeScale = 1, fixedDeltaTime = 0.02f, time;
    }

    public static class Application
    {
        public static bool quitAsked;
        public static void Quit() => quitAsked = true;
    }

    /// <summary>The keys and buttons the host holds in this frame, by name: left, right, up, down, jump, crouch, e.</summary>
    public static class Input
    {
        static HashSet<string> held = new(), down = new();

        public static void Hold(params string[] keys)
        {
            var now = keys.Select(k => k.ToLower()).ToHashSet();
            down = now.Except(held).ToHashSet();
            held = now;
        }

        static float Key(string key) => held.Contains(key) ? 1 : 0;
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? Key("right") - Key("left") : Key("up") - Key("down");
        public static float GetAxis(string axis) => GetAxisRaw(axis);
        public static bool GetButton(string button) => held.Contains(button.ToLower());
        public static bool GetButtonDown(string button) => down.Contains(button.ToLower());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString().ToLower());
    }

    public class Object
    {
        /// <summary>Takes the object out of the loaded scene.</summary>
        public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);

        /// <summary>False for a destroyed object, one of a scene that is gone, and its components.</summary>
        public static implicit operator bool(Object obj) => obj switch
        {
            GameObject g => Engine.scene.Contains(g),
            Component c => c.gameObject,
            _ => false,
        };
    }

    public sealed class GameObject : Object
    {
        public string name, tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);

        /// <summary>Calls the method, public or private, on each of the object's scripts.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (var s in components.OfType<MonoBehaviour>()) received |= Engine.Call(s, methodName, value);
            if (!received) Console.Error.WriteLine($"SendMessage {methodName} has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform parentTransform;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting the parent keeps the world position; the child then moves with it.</summary>
        public Transform parent
        {
            get => parentTransform;
            set { var world = position; parentTransform = value; position = world; }
        }

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.position + local;
            set => local = parentTransform is null ? value : value - parentTransform.position;
        }
    }

    /// <summary>The host's side of the engine: the loaded scene and its frame.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> scene = new();
        internal static readonly List<(MonoBehaviour script, string method, float due)> invokes = new();

        /// <summary>
        /// One frame: Start for new scripts, the host's contacts and messages (as the physics step
        /// would deliver them), FixedUpdate unless time is stopped, Update, then the due Invokes.
        /// An object destroyed or a scene loaded during the frame gets no further calls in it.
        /// </summary>
        public static void Frame(Action host = null)
        {
            var scripts = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var s in scripts) Ready(s);
            host?.Invoke();
            foreach (var method in Time.timeScale > 0 ? new[] { "FixedUpdate", "Update" } : new[] { "Update" })
            {
                foreach (var s in scripts) if (Ready(s)) Call(s, method);
            }
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.script) Call(i.script, i.method);
            }
            Time.time += Time.fixedDeltaTime * Time.timeScale;
        }

        /// <summary>Whether the script runs now; Start is called once before its first frame.</summary>
        static bool Ready(MonoBehaviour s)
        {
            if (!(s.enabled && s.gameObject.activeSelf && s)) return false;
            if (!s.started)
            {
                s.started = true;
                Call(s, "Start");
            }
            return true;
        }

        internal static bool Call(MonoBehaviour script, string method, object value = null)
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
            return m != null;
        }
    }
}
