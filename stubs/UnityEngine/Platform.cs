// A plain stand-in of the game engine's device side: touches, screen, clock, saved preferences
// and the application. The host sets what a device would give.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition)
        {
            this.phase = phase; this.position = position; this.deltaPosition = deltaPosition;
        }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>The host's call: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] next) { touches = next; }
    }

    public static class Screen
    {
        public static int width = 1048, height = 622;
    }

    public static class Time
    {
        internal static float frameSeconds;
        public static float timeScale = 1;
        /// <summary>The seconds of this frame, scaled by timeScale.</summary>
        public static float deltaTime => frameSeconds * timeScale;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        internal static void Load(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] kv = line.Split('=');
                if (kv.Length == 2 && int.TryParse(kv[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int v)) values[kv[0]] = v;
            }
        }

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }

        /// <summary>Writes every value to the host's file; with none named, nothing is written.</summary>
        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host; it starts from the machine's own network state.</summary>
        public static NetworkReachability internetReachability;
        /// <summary>True once the game has asked to quit.</summary>
        public static bool quitRequested { get; private set; }

        public static void Quit() { quitRequested = true; }

        internal static void Reset()
        {
            quitRequested = false;
            internetReachability = NetworkInterface.GetIsNetworkAvailable()
                ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }
    }
}
