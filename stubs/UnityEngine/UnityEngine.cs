// Stand-in for the Unity engine (UnityEngine): a plain object model with Unity's lifecycle, frames and
// coroutines, driven by the host through Engine. Only the members that the game's code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the engine: frames, taps and unloading the scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static int frame;
        internal static bool tapped, tappedOnUI;

        internal static double time
        {
            get { return frame / 60.0; }
        }

        public static void Tap(bool onUI)
        {
            tapped = true;
            tappedOnUI = onUI;
        }

        /// <summary>
        /// Runs frames of 1/60 s for the given game time, at least one.
        /// </summary>
        public static void Run(double seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int f = 0; f < frames; f++)
            {
                frame++;
                Time.deltaTime = 1 / 60f;
                foreach (MonoBehaviour behaviour in unstarted.ToArray())
                {
                    if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    {
                        unstarted.Remove(behaviour);
                        Send(behaviour, "Start");
                    }
                }
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().ToArray())
                {
                    if (behaviour.enabled)
                    {
                        Send(behaviour, "Update");
                    }
                }
                tapped = false;
                foreach (Coroutine routine in routines.ToArray())
                {
                    if (routines.Contains(routine) && frame >= routine.wakeFrame && time >= routine.wakeAt - 1e-5)
                    {
                        routine.Step();
                    }
                }
            }
        }

        /// <summary>
        /// Unloads the scene: every behaviour is disabled, then every object, coroutine and the clock forgotten.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
                {
                    behaviour.enabled = false;
                }
            }
            objects.Clear();
            unstarted.Clear();
            routines.Clear();
            frame = 0;
            tapped = false;
        }

        internal static IEnumerable<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        internal static void Send(Component target, string message)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed;
        }

        /// <summary>
        /// Destruction takes effect at once here and calls no OnDisable or OnDestroy. Unity defers
        /// it to the end of the frame and calls both.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o)
            {
                return;
            }
            if (o is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                gameObject.transform.SetParent(null);
                gameObject.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(gameObject);
            }
            else if (o is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            o.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.Live<T>().ToArray();
        }

        public static T FindObjectOfType<T>()
        {
            return Engine.Live<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            // Every object gets a RectTransform here, where Unity's new GameObject gets a plain
            // Transform.
            transform = AddComponent<RectTransform>();
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // This only sets the flag. Unity also calls OnEnable or OnDisable on the object's
            // behaviours when activation changes.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Attaches the component, then calls its Awake and OnEnable; its Start waits for the next frame.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Awake and OnEnable run here even on an inactive object. Unity waits until the
                // object is active before calling them.
                Engine.Send(behaviour, "Awake");
                Engine.Send(behaviour, "OnEnable");
                Engine.unstarted.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's and its active descendants' components of the type.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>
        /// Turning a MonoBehaviour on or off calls its OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (this is MonoBehaviour)
                    {
                        // These are sent even when the object is inactive. Unity sends them only
                        // to behaviours on active objects.
                        Engine.Send(this, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once to its first yield; the frames resume it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            Engine.routines.Remove(routine);
        }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal int wakeFrame;
        internal double wakeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            // A coroutine here stops only when its owner is destroyed or it finishes. Unity also
            // stops it when the owner's object is deactivated.
            if (!owner || !routine.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            wakeFrame = Engine.frame + 1;
            // Only WaitForSeconds delays. Any other yielded value, a nested coroutine included,
            // resumes next frame, where Unity would wait for the nested routine to finish.
            wakeAt = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public Vector3 position
        {
            // This adds local positions up the chain and ignores parent rotation and scale, which
            // Unity applies.
            get { return parent ? parent.position + localPosition : localPosition; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            // localPosition is kept unchanged. Unity's SetParent(parent) keeps the world position
            // instead, adjusting localPosition.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x}, {y})");
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"({x}, {y}, {z})");
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
        }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default;
            try
            {
                System.Drawing.Color parsed = System.Drawing.ColorTranslator.FromHtml(htmlString);
                color = new Color(parsed.R / 255f, parsed.G / 255f, parsed.B / 255f, parsed.A / 255f);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored.
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the working directory, a key=value line each, so a later launch finds them.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Every Set rewrites this whole file at once. Unity keeps changes in memory until Save or
        /// quit, and uses platform storage rather than this file.
        /// </summary>
        const string FilePath = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                        {
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(v => v.Key + "=" + v.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FilePath);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        /// <summary>
        /// True in the frame that follows Engine.Tap.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            // The button number is ignored, so any button reads the tap. Unity reports only the
            // given button.
            return Engine.tapped;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color;
    }

    public class TrailRenderer : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            // This only records the name for the host to report. Unity's Animator has no
            // lastTrigger and drives its state machine instead.
            lastTrigger = name;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public enum RigidbodyConstraints2D
    {
        None,
        FreezeAll
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints;
    }
}
