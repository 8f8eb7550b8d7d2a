// Stand-in for the engine player (UnityEngine): the frame loop with its lifecycle calls, time, keys,
// saved preferences in a plain text file, logging and the application object. Engine is the part
// that the host drives; the rest is the engine's own API as the game scripts call it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static List<GameObject> Roots = new List<GameObject>();
        internal static List<Behaviour> Behaviours = new List<Behaviour>();
        public static bool QuitRequested;

        public static void Reset()
        {
            Roots = new List<GameObject>();
            Behaviours = new List<Behaviour>();
            Physics.Reset();
            Input.Reset();
            Time.Reset();
            Random.InitState(1);
            AndroidDevice.Params.Clear();
            PlayerPrefs.Clear();
            QuitRequested = false;
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && go.activeInHierarchy)
                {
                    b.AwakeAndEnable();
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
            foreach (var c in go.components.ToArray())
            {
                (c as Behaviour)?.Disable();
            }
        }

        /// <summary>One frame: Start where due, then FixedUpdate and the physics step unless time stands still, Update, LateUpdate.</summary>
        public static void Frame()
        {
            // Each frame lasts exactly fixedDeltaTime times timeScale, so FixedUpdate runs once
            // per frame, or not at all when timeScale is 0. Unity measures real frame time and may
            // run FixedUpdate several times in a frame, or not at all.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Broadcast(null);
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            Broadcast("Update");
            Broadcast("LateUpdate");
            Input.EndFrame();
        }

        static void Broadcast(string method, object arg = null, bool start = true)
        {
            foreach (var b in Behaviours.ToArray())
            {
                if (!b.isActiveAndEnabled)
                {
                    continue;
                }
                if (start && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
                if (method != null && b.isActiveAndEnabled)
                {
                    b.Call(method, arg);
                }
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false); at launch it comes in once.</summary>
        public static void ApplicationPause(bool paused)
        {
            Broadcast("OnApplicationFocus", !paused, false);
            Broadcast("OnApplicationPause", paused, false);
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static void KeyDown(KeyCode key) => Input.down.Add(key);

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key); else Input.held.Remove(key);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
        /// <summary>
        /// This value is fixed and cannot be set here, while Unity lets fixedDeltaTime be changed.
        /// </summary>
        public static readonly float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode
    {
        None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Return
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
        public static void LogError(object message) => Engine.Out.WriteLine("error: " + message);
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isEditor => false;
        /// <summary>
        /// These values are fixed here: Android, simplified Chinese, a local network and version
        /// 1.0. Unity reports the actual device and build.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version => "1.0";

        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Resources
    {
        /// <summary>There are no resource files in this build: every load finds nothing.</summary>
        public static T Load<T>(string path) where T : Object => null;
    }

    /// <summary>Preferences kept as "type key=value" lines in a plain text file.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.txt";
        static readonly Dictionary<string, (string type, string value)> values = new Dictionary<string, (string, string)>();

        internal static void Clear() => values.Clear();

        /// <summary>
        /// Preferences are read only when Load is called, and are written only by Save or by
        /// Engine.Quit. Unity loads them by itself at startup.
        /// </summary>
        public static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int space = line.IndexOf(' '), equals = line.IndexOf('=');
                if (space > 0 && equals > space)
                {
                    values[line.Substring(space + 1, equals - space - 1)] =
                        (line.Substring(0, space), line.Substring(equals + 1).Replace("\\n", "\n"));
                }
            }
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in values)
            {
                text.Append(pair.Value.type).Append(' ').Append(pair.Key).Append('=')
                    .Append(pair.Value.value.Replace("\n", "\\n")).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();

        public static void SetInt(string key, int value) => values[key] = ("int", value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => values[key] = ("string", value);

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var v) && v.type == "int" && int.TryParse(v.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)
                ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out var v) && v.type == "string" ? v.value : defaultValue;
    }
}
