// A plain stand-in of the game engine's scene: objects, components and scripts, the messages
// between them, and the host calls that load the scene and run its frames. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class GameObject
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        readonly List<Component> components = new List<Component>();
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>The first component of type T, a subclass counting.</summary>
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        internal IEnumerable<T> GetComponents<T>() where T : class => components.OfType<T>().ToList();


        /// <summary>An active object of that name, or null.</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);

        /// <summary>Calls the method on every script of this object; logs the engine's error when none has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!EngineHost.Call(this, methodName, value))
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>What a player would see of this object.</summary>
        public string Describe()
        {
            StringBuilder sb = new StringBuilder(name + (activeSelf ? "" : " (hidden)") + " at " + transform.position);
            foreach (Component c in components)
            {
                string d = c.Describe();
                if (d != null) sb.Append("; ").Append(d);
            }
            return sb.ToString();
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        internal virtual string Describe() => null;
        internal static string OnOff(bool on) => on ? "on" : "off";
        internal static string Num(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeSelf;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        internal override string Describe() => "script " + GetType().Name + (enabled ? "" : " (off)");
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public void LookAt(Vector3 target)
        {
            if ((target - position).sqrMagnitude > 0) rotation = Quaternion.LookRotation(target - position);
        }

        /// <summary>Turns position and rotation by degrees about the axis through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            Quaternion q = Quaternion.AngleAxis(degrees, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal override string Describe() =>
            rotation.Equals(Quaternion.identity) ? null : "facing " + rotation * Vector3.forward;
    }

    /// <summary>The host's side of the engine: it loads the scene and runs its frames.</summary>
    public static class EngineHost
    {
        /// <summary>An empty scene, default settings, and the saved preferences of prefsFile (none when null).</summary>
        public static void Reset(string prefsFile)
        {
            GameObject.all.Clear();
            Input.SetTouches();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.Reset();
            PlayerPrefs.Load(prefsFile);
        }

        /// <summary>Every object made so far, by name, active or not.</summary>
        public static GameObject Named(string name) => GameObject.all.FirstOrDefault(g => g.name == name);

        public static IEnumerable<GameObject> Objects => GameObject.all.ToList();

        /// <summary>Awake and then Start on the scripts of every active object.</summary>
        public static void Load()
        {
            List<MonoBehaviour> scripts = Running();
            foreach (MonoBehaviour s in scripts) if (!s.awake) { s.awake = true; Lifecycle(s, "Awake"); }
            foreach (MonoBehaviour s in scripts) if (!s.started) { s.started = true; Lifecycle(s, "Start"); }
        }

        /// <summary>One frame of the given seconds: Update on every active object's enabled scripts.</summary>
        public static void Frame(float seconds)
        {
            Time.frameSeconds = seconds;
            Load();
            foreach (MonoBehaviour s in Running()) Lifecycle(s, "Update");
            Input.SetTouches();
        }

        /// <summary>Raises an engine event (a collision) on the object's scripts, if any has it.</summary>
        public static void Raise(GameObject g, string methodName, object value)
        {
            foreach (MonoBehaviour s in g.GetComponents<MonoBehaviour>()) Invoke(s, methodName, value, true);
        }

        static List<MonoBehaviour> Running() =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();

        static void Lifecycle(MonoBehaviour s, string methodName)
        {
            if (s.gameObject.activeSelf && s.enabled) Invoke(s, methodName, null, true);
        }

        internal static bool Call(GameObject g, string methodName, object value)
        {
            bool found = false;
            foreach (MonoBehaviour s in g.GetComponents<MonoBehaviour>()) found |= Invoke(s, methodName, value, false);
            return found;
        }

        /// <summary>Calls a method by name, public or not; an engine event logs the script's exception, as the engine does.</summary>
        static bool Invoke(MonoBehaviour s, string methodName, object value, bool logErrors)
        {
            MethodInfo m = s.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            ParameterInfo[] p = m.GetParameters();
            object[] args = null;
            if (p.Length == 1)
                args = new[] { value == null || p[0].ParameterType.IsInstanceOfType(value) ? value
                    : Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                m.Invoke(s, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e) when (logErrors)
            {
                Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + " (" + s.GetType().Name + "." + methodName + ")");
            }
            return true;
        }
    }
}
