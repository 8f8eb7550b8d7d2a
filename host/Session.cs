// One run of the game under the host: starts a fresh scene and runs typed commands on it (click,
// press, release, key, hold, let, wait, show, send, param, pause, resume, quit). Tests use it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Session
    {
        public bool Stopped { get; private set; }

        static TextWriter Out => Engine.Out;

        public static Session Start(bool zysdk, TextWriter output)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.Reset();
            Engine.Out = output;
            ResetGameStatics();
            PlayerPrefs.Load();
            if (zysdk)
            {
                Scene.BuildZySdk();
            }
            else
            {
                Scene.BuildGame();
            }
            Engine.ApplicationPause(false);
            Engine.Frame();
            return new Session();
        }

        static List<(FieldInfo field, object value)> initialStatics;

        // The runtime runs a type initializer only once (invoking it again through reflection does
        // nothing), so the statics are kept as they were right after their initializers ran and put
        // back at every start.
        static void ResetGameStatics()
        {
            if (initialStatics == null)
            {
                initialStatics = new List<(FieldInfo, object)>();
                foreach (Type type in typeof(GameManagers).Assembly.GetTypes())
                {
                    if (type.ContainsGenericParameters)
                    {
                        continue;
                    }
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral && !f.IsInitOnly)
                        {
                            initialStatics.Add((f, f.GetValue(null)));
                        }
                    }
                }
            }
            foreach (var (field, value) in initialStatics)
            {
                field.SetValue(null, value);
            }
        }

        public void RunAll(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                if (Stopped || Engine.QuitRequested)
                {
                    return;
                }
                Run(line);
            }
        }

        public void Run(string line)
        {
            int hash = line.IndexOf('#');
            string rest = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
            if (rest.Length == 0)
            {
                return;
            }
            string command = Next(ref rest);
            switch (command)
            {
                case "click":
                case "press":
                case "release":
                    if (!Pointer(command, rest))
                    {
                        return;
                    }
                    break;
                case "key":
                case "hold":
                case "let":
                    if (!Enum.TryParse(rest, true, out KeyCode key) || !Enum.IsDefined(key))
                    {
                        Out.WriteLine("unknown key: " + rest);
                        return;
                    }
                    if (command == "key") Engine.KeyDown(key); else Engine.SetKey(key, command == "hold");
                    break;
                case "wait":
                    if (!decimal.TryParse(rest, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal seconds))
                    {
                        Out.WriteLine("unknown command: " + line.Trim());
                        return;
                    }
                    for (int i = (int)Math.Ceiling(seconds / 0.02m); i > 0 && !Engine.QuitRequested; i--)
                    {
                        Engine.Frame();
                    }
                    return;
                case "show":
                    Show();
                    return;
                case "send":
                    string name = Next(ref rest), method = Next(ref rest);
                    GameObject target = GameObject.Find(name);
                    if (target == null)
                    {
                        Out.WriteLine("refused: " + name + " is not active");
                        return;
                    }
                    if (rest.Length == 0) target.SendMessage(method); else target.SendMessage(method, rest);
                    break;
                case "param":
                    string paramKey = Next(ref rest);
                    AndroidDevice.Params[paramKey] = rest;
                    break;
                case "pause":
                case "resume":
                    Engine.ApplicationPause(command == "pause");
                    break;
                case "quit":
                    Stopped = true;
                    return;
                default:
                    Out.WriteLine("unknown command: " + line.Trim());
                    return;
            }
            Engine.Frame();
        }

        static string Next(ref string rest)
        {
            int space = 0;
            while (space < rest.Length && !char.IsWhiteSpace(rest[space])) space++;
            string word = rest.Substring(0, space);
            rest = rest.Substring(space).Trim();
            return word;
        }

        static bool Pointer(string command, string path)
        {
            GameObject go = Lookup(path);
            if (go == null || !go.activeInHierarchy)
            {
                Out.WriteLine("refused: " + path + " is not active");
                return false;
            }
            var data = new PointerEventData { pointerEnter = go, pointerPress = go };
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            try
            {
                if (command != "release") trigger?.OnPointerDown(data);
                if (command != "press") trigger?.OnPointerUp(data);
                if (command == "release") trigger?.OnPointerExit(data);
                if (command == "click") go.GetComponent<Button>()?.onClick.Invoke();
            }
            catch (Exception e)
            {
                // As the engine's event system does, a handler's exception is logged and play goes on.
                Debug.LogError(e);
            }
            return true;
        }

        public static GameObject Lookup(string path)
        {
            int slash = path.IndexOf('/');
            string rootName = slash < 0 ? path : path.Substring(0, slash);
            GameObject found = null;
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                if (root.name != rootName || root.transform.parent != null)
                {
                    continue;
                }
                Transform t = slash < 0 ? root.transform : root.transform.Find(path.Substring(slash + 1));
                if (t != null && (found == null || t.gameObject.activeInHierarchy))
                {
                    found = t.gameObject;
                }
            }
            return found;
        }

        static string F(float v)
        {
            v = (float)Math.Round(v, 2);
            return (v == 0 ? 0 : v).ToString("0.0#", CultureInfo.InvariantCulture);
        }

        static string Plain(string name) => name.Replace("(Clone)", "");

        static void Show()
        {
            GameObject canvas = Lookup("Canvas");
            if (canvas != null && canvas.activeInHierarchy)
            {
                for (int i = 0; i < canvas.transform.childCount; i++)
                {
                    Transform panel = canvas.transform.GetChild(i);
                    if (panel.gameObject.activeSelf)
                    {
                        Out.WriteLine("[" + panel.name + "]");
                        ShowTree(panel, "");
                    }
                }
            }

            GameManagers gm = GameManagers.Current;
            if (gm == null)
            {
                return;
            }
            Car car = gm.CurrentPlayer;
            if (car != null && car.gameObject.activeInHierarchy)
            {
                Vector3 p = car.transform.position;
                Out.WriteLine("car: x=" + F(p.x) + " y=" + F(p.y) + " z=" + F(p.z) + " speed=" + F(car.Drivetrain.speed) + " km/h");
            }
            foreach (AudioSource source in gm.SoundManager.GetComponentsInChildren<AudioSource>())
            {
                if (source.isPlaying && source.loop && !source.mute) Out.WriteLine("looping: " + source.clip.name + " pitch=" + F(source.pitch));
            }
            ModelCar model = gm.UISceneManager.CurrentCar;
            if (model != null && model.gameObject.activeInHierarchy)
            {
                Out.WriteLine("showroom: " + Plain(model.name));
            }
            foreach (ModelCar ai in gm.CarManager.AICar)
            {
                if (ai != null && ai.gameObject.activeInHierarchy)
                {
                    Out.WriteLine("ai: " + Plain(ai.name) + " x=" + F(ai.transform.position.x) + " z=" + F(ai.transform.position.z));
                }
            }
            Transform props = gm.PropManager.transform;
            for (int i = 0; i < props.childCount; i++)
            {
                Transform t = props.GetChild(i);
                string where = " x=" + F(t.position.x) + " z=" + F(t.position.z);
                if (!t.gameObject.activeInHierarchy) continue;
                if (t.GetComponent<Coins>() != null) Out.WriteLine("coin: " + Plain(t.name) + where);
                else if (t.GetComponent<Energy>() != null) Out.WriteLine("fuel:" + where);
                else if (t.GetComponent<Oil>() != null) Out.WriteLine("oil:" + where);
            }
        }

        static void ShowTree(Transform t, string path)
        {
            string label = "  " + (path.Length == 0 ? "." : path) + ": ";
            Text text = t.GetComponent<Text>();
            if (text != null && text.color.a > 0) Out.WriteLine(label + "\"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
            Slider slider = t.GetComponent<Slider>();
            if (slider != null) Out.WriteLine(label + "slider " + F(slider.value));
            Image image = t.GetComponent<Image>();
            if (image != null && image.color.a > 0) Out.WriteLine(label + "image fill " + F(image.fillAmount) + " sprite " + (image.sprite != null ? image.sprite.name : "none"));
            if (t.GetComponent<Button>() != null) Out.WriteLine(label + "button");
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    ShowTree(child, path.Length == 0 ? child.name : path + "/" + child.name);
                }
            }
        }
    }
}
