// Stand-in for Unity (UnityEngine and its UI, Events and SceneManagement parts), which cannot run
// here: only the members that src/ and example/ call, each doing the plain thing the scripts rely
// on. Host plays Unity's player: scenes, frames, input. Nothing is drawn and no sound is heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object p_object) => !ReferenceEquals(p_object, null);
        public static bool operator ==(Object p_a, Object p_b) => ReferenceEquals(p_a, p_b);
        public static bool operator !=(Object p_a, Object p_b) => !ReferenceEquals(p_a, p_b);
        public override bool Equals(object p_other) => ReferenceEquals(this, p_other);
        public override int GetHashCode() => base.GetHashCode();

        // Components of the open scene's active objects, disabled ones included, as in Unity.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        private readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;

        public Transform transform { get; private set; }
        public bool activeInHierarchy => m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string p_name)
        {
            name = p_name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public void SetActive(bool p_active) => m_active = p_active;

        /// <summary>
        /// A component added here gets its Awake only at the next Host.RunFrame, unlike Unity,
        /// which calls Awake inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            // A RectTransform takes the place of the Transform.
            if (component is Transform newTransform && transform != null)
            {
                newTransform.SetParent(transform.parent);
                m_components.Remove(transform);
                transform = newTransform;
            }
            // As Unity's serializer does, every serialized UnityEvent left null is created.
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.FieldType == typeof(Events.UnityEvent) && field.GetValue(component) == null && Host.IsSerialized(field))
                    field.SetValue(component, new Events.UnityEvent());
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object's components, then those of its active children, depth first.
        public T[] GetComponentsInChildren<T>() =>
            gameObject.GetComponents<T>().Concat(transform.Children.Where(c => c.gameObject.activeInHierarchy).SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, unlike Unity's enabled property, whose setter also calls OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs at once to the first yield, then one step a frame after every Update.
        public void StartCoroutine(IEnumerator p_routine)
        {
            // Returns nothing here, unlike Unity, which returns a Coroutine; and the routine runs
            // on until it ends or a scene opens, while Unity stops it when its object is
            // deactivated.
            if (p_routine.MoveNext())
                Host.Coroutines.Add(p_routine);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        // No rotation nor scale of the parents: a child's position is its parent's plus its own.
        public Vector3 position
        {
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        // As in Unity, the object keeps where it stands in the world.
        public void SetParent(Transform p_parent)
        {
            Vector3 world = position;
            parent?.Children.Remove(this);
            parent = p_parent;
            parent?.Children.Add(this);
            position = world;
        }
    }

    public class RectTransform : Transform
    {
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float p_x, float p_y, float p_z)
        {
            x = p_x;
            y = p_y;
            z = p_z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);

        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);
        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);
        public static Vector3 operator *(float p_d, Vector3 p_a) => new Vector3(p_d * p_a.x, p_d * p_a.y, p_d * p_a.z);
        public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t) => p_a + Mathf.Clamp(p_t, 0, 1) * (p_b - p_a);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float p_r, float p_g, float p_b, float p_a)
        {
            r = p_r;
            g = p_g;
            b = p_b;
            a = p_a;
        }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public override string ToString() => $"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})";
    }

    public static class Mathf
    {
        public static float Sin(float p_f) => MathF.Sin(p_f);
        public static float Clamp(float p_value, float p_min, float p_max) => Math.Min(Math.Max(p_value, p_min), p_max);
        public static float Lerp(float p_a, float p_b, float p_t) => p_a + (p_b - p_a) * Clamp(p_t, 0, 1);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode
    {
        R = 114,
        Keypad1 = 257,
        Keypad2 = 258,
        Mouse0 = 323,
        JoystickButton0 = 330,
        JoystickButton19 = 349,
    }

    // Holds what is down during one frame; the host clears it at the frame's end.
    public static class Input
    {
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static readonly HashSet<string> ButtonsDown = new HashSet<string>();
        public static readonly List<string> Joysticks = new List<string>();

        /// <summary>
        /// Only what is in KeysDown counts, so a "button" command leaves this false, unlike Unity,
        /// where the press behind a virtual button also makes anyKeyDown true.
        /// </summary>
        public static bool anyKeyDown => KeysDown.Count > 0;
        public static bool GetKeyDown(KeyCode p_key) => KeysDown.Contains(p_key);
        public static bool GetButtonDown(string p_button) => ButtonsDown.Contains(p_button);
        public static string[] GetJoystickNames() => Joysticks.ToArray();
    }

    public enum CursorLockMode
    {
        None,
        Locked,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public class ParticleSystem : Component
    {
        private bool m_emitting = true;

        public EmissionModule emission => new EmissionModule(this);

        // A handle: setting enabled on a copy drives its particle system.
        public struct EmissionModule
        {
            private readonly ParticleSystem m_system;

            internal EmissionModule(ParticleSystem p_system) => m_system = p_system;

            public bool enabled
            {
                get => m_system.m_emitting;
                set => m_system.m_emitting = value;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public AudioClip clip { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>
        /// Replaces clip here, unlike Unity, where PlayOneShot leaves the source's clip as it was
        /// and clip has a public setter.
        /// </summary>
        public void PlayOneShot(AudioClip p_clip)
        {
            clip = p_clip;
            isPlaying = true;
        }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point,
    }

    public class Light : Behaviour
    {
        public LightType type;
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
        // Nothing is drawn, so there is nothing to update.
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the asset, unlike Unity, which also calls its Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string p_header)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    // Unity's player: the registered scenes, the frames and what a scene file would set.
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<IEnumerator> Coroutines = new List<IEnumerator>();
        private static readonly Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();
        private static readonly HashSet<Component> m_awoken = new HashSet<Component>();
        private static readonly HashSet<Component> m_started = new HashSet<Component>();
        private static string m_pendingScene;

        public static string SceneName { get; private set; }

        public static void Register(string p_name, Action p_build) => m_scenes[p_name] = p_build;

        public static void Load(string p_name) => m_pendingScene = p_name;

        // Awake, Start, Update, the coroutines' next steps, then a pending scene load.
        public static void RunFrame(float p_deltaTime)
        {
            Time.deltaTime = p_deltaTime;
            Time.time += p_deltaTime;
            foreach (var component in Live().Where(c => m_awoken.Add(c)))
                Call(component, "Awake");
            foreach (var component in Live().Where(c => c.enabled && m_started.Add(c)))
                Call(component, "Start");
            foreach (var component in Live().Where(c => c.enabled))
                Call(component, "Update");
            foreach (var routine in Coroutines.ToList())
                if (!routine.MoveNext())
                    Coroutines.Remove(routine);
            Input.KeysDown.Clear();
            Input.ButtonsDown.Clear();
            OpenPendingScene();
        }

        // The open scene's objects go and the named one is built.
        public static void OpenPendingScene()
        {
            if (m_pendingScene == null)
                return;
            Objects.Clear();
            Coroutines.Clear();
            SceneName = m_pendingScene;
            m_pendingScene = null;
            m_scenes[SceneName]();
        }

        // Sets a serialized field by name, as a scene file would.
        public static T Set<T>(this T p_target, string p_field, object p_value)
        {
            FieldInfo field = p_target.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null || !IsSerialized(field))
                throw new ArgumentException($"{p_target.GetType().Name} has no serialized field {p_field}");
            field.SetValue(p_target, p_value);
            return p_target;
        }

        internal static bool IsSerialized(FieldInfo p_field) => p_field.IsPublic || p_field.IsDefined(typeof(SerializeField));

        // Checked when called, since a script may switch objects on or off.
        private static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var component in Object.FindObjectsOfType<MonoBehaviour>())
                if (component.gameObject.activeInHierarchy)
                    yield return component;
        }

        private static void Call(Component p_component, string p_method) =>
            p_component.GetType().GetMethod(p_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(p_component, null);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction p_call) => m_listeners.Add(p_call);

        public void Invoke()
        {
            foreach (var listener in m_listeners.ToList())
                listener();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string p_name) => Host.Load(p_name);
    }
}
