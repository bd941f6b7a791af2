// A plain stand-in for the Unity engine, which can't run here: 2D physics state and overlap queries,
// animator parameters, audio, UI, the audio mixer and scenes. It simulates no physics, animation,
// sound or rendering: the host moves bodies and sends the contacts.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    /// <summary>A box of the given size centred on its object.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool IsTouchingLayers(int layerMask) => Physics2D.Overlap(transform.position, size.x / 2, size.y / 2, 0, layerMask, this);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Overlap(point, 0, 0, radius, layerMask, null);

        /// <summary>The first other enabled collider of an active object on the mask's layers within radius of the box; touching edges count.</summary>
        internal static Collider2D Overlap(Vector2 centre, float halfWidth, float halfHeight, float radius, int layerMask, Collider2D self) =>
            Engine.scene.Where(g => g.activeSelf && (layerMask & 1 << g.layer) != 0)
                .SelectMany(g => g.components.OfType<Collider2D>())
                .FirstOrDefault(c =>
                {
                    var p = c.transform.position;
                    float dx = Math.Max(0, Math.Abs(p.x - centre.x) - halfWidth - c.size.x / 2);
                    float dy = Math.Max(0, Math.Abs(p.y - centre.y) - halfHeight - c.size.y / 2);
                    return c != self && c.enabled && dx * dx + dy * dy <= radius * radius;
                });
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioSource : Behaviour
    {
        public int plays;
        public void Play() => plays++;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        float current;
        public float value { get => current; set => current = Math.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer
    {
        readonly Dictionary<string, float> values = new();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The build settings: scene names in build order, given by the host.</summary>
        public static string[] scenes = { };
        /// <summary>Raised after a load has taken the old scene's objects away; the host builds the new scene.</summary>
        public static event Action<Scene> sceneLoaded;
        static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string name) => LoadScene(Array.IndexOf(scenes, name));
        public static void LoadScene(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= scenes.Length)
            {
                Console.Error.WriteLine($"Scene {buildIndex} couldn't be loaded: it is not in the build settings");
                return;
            }
            active = new Scene { name = scenes[buildIndex], buildIndex = buildIndex };
            Engine.scene.Clear();
            sceneLoaded?.Invoke(active);
        }
    }
}
