// Stand-in for the Unity engine (not Unity's code): the host's part. Runs frames on game time,
// wakes and updates the live objects, runs coroutines, loads scenes from the game's views and
// drives the console that stands in for the screen and the touch input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float StepSeconds = 0.02f;
        internal static int building;
        internal static double now;
        internal static int frameCount;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
        static IDictionary<string, Func<GameObject>> views = new Dictionary<string, Func<GameObject>>();
        static string pendingScene;
        static bool inFrame;
        static bool inEndOfFrame;

        /// <summary>
        /// The game's views by path: prefabs, and scenes whose children are the scene's root objects.
        /// </summary>
        public static void SetViews(IDictionary<string, Func<GameObject>> gameViews)
        {
            views = gameViews;
        }

        /// <summary>
        /// Destroys every object and starts game time again, as a fresh start of the program does.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToList()) Object.Destroy(root);
            roots.Clear();
            kept.Clear();
            coroutines.Clear();
            assets.Clear();
            pendingScene = null;
            now = 0;
            frameCount = 0;
            PlayerPrefs.Reload();
            PathologicalGames.PoolManager.Pools.Clear();
            Facebook.Unity.FB.Reset();
        }

        internal static GameObject Asset(string path)
        {
            if (!assets.TryGetValue(path, out var asset) && views.TryGetValue(path, out var build))
            {
                building++;
                try
                {
                    asset = assets[path] = build();
                }
                finally
                {
                    building--;
                }
            }
            return asset;
        }

        public static void LoadScene(string name)
        {
            // Inside a frame the load waits until the frame ends, and outside one it happens at
            // once; Unity's SceneManager.LoadScene always completes in the next frame.
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            var scene = Asset(name);
            // An unknown scene throws here; Unity logs an error and keeps the current scene.
            if (scene == null) throw new ArgumentException("No scene named " + name);
            foreach (var root in roots.ToList())
            {
                if (!kept.Contains(root)) Object.Destroy(root);
            }
            var children = Enumerable.Range(0, scene.transform.childCount).Select(i => scene.transform.GetChild(i).gameObject).ToList();
            var map = Copier.CopyTrees(children);
            var copies = children.Select(c => (GameObject)map[c]).ToList();
            foreach (var copy in copies) copy.transform.SetParent(null);
            foreach (var copy in copies) Wake(copy);
        }

        internal static void Wake(GameObject go)
        {
            foreach (var o in go.Tree().ToList())
            {
                foreach (var c in o.components.ToList())
                {
                    if (o.activeInHierarchy) WakeComponent(c);
                }
            }
        }

        internal static void WakeComponent(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void StopCoroutines(GameObject go)
        {
            foreach (var co in coroutines)
            {
                if (co.owner.gameObject == go) co.done = true;
            }
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            var type = mb.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                // Any message that returns IEnumerator is run as a coroutine here; Unity does this
                // only for Start and some event messages, not for Awake or Update.
                if (method.Invoke(mb, null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Runs a coroutine up to its next wait.
        /// </summary>
        internal static void Step(Coroutine co)
        {
            while (true)
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    return;
                }
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.endOfFrame = current is WaitForEndOfFrame;
                co.wakeTime = current is WaitForSeconds wait ? (float)now + wait.seconds : 0f;
                co.frame = co.endOfFrame && inFrame && !inEndOfFrame ? frameCount : frameCount + 1;
                return;
            }
        }

        /// <summary>
        /// One frame: Start for the new behaviours, Update for all, then the coroutines that are due.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            now += StepSeconds;
            var behaviours = roots.ToList().SelectMany(r => r.Tree()).Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
            {
                if (!b.started && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in behaviours)
            {
                // Only Start and Update are sent each frame; Unity also sends FixedUpdate and
                // LateUpdate, which never run here.
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
            }
            foreach (var co in coroutines.ToList())
            {
                if (!co.done && !co.endOfFrame && co.frame <= frameCount && now >= co.wakeTime - 1e-4) Step(co);
            }
            inEndOfFrame = true;
            foreach (var co in coroutines.ToList())
            {
                if (!co.done && co.endOfFrame && co.frame <= frameCount) Step(co);
            }
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            inFrame = false;
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / StepSeconds);
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Quit()
        {
            foreach (var root in roots.ToList())
            {
                // OnApplicationQuit is sent, but nothing is destroyed afterwards, so no OnDisable
                // or OnDestroy follows as it does when Unity quits.
                foreach (var mb in root.Tree().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList()) Send(mb, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// Whether an object lies on the 1280 x 720 screen, centred on the origin.
        /// </summary>
        static bool OnScreen(GameObject o)
        {
            var p = o.transform.position;
            return o.activeInHierarchy && Math.Abs(p.x) <= 640f && Math.Abs(p.y) <= 360f;
        }

        /// <summary>
        /// The visible objects with a component T, the topmost root first; a name that several
        /// share gets #1, #2... in that order.
        /// </summary>
        static List<(T control, string label)> Controls<T>() where T : Component
        {
            var found = new List<(T control, string label)>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                foreach (var o in roots[i].Tree())
                {
                    var c = o.GetComponent<T>();
                    if (c != null && OnScreen(o)) found.Add((c, o.name));
                }
            }
            return found.Select(f => found.Count(g => g.label == f.label) == 1 ? f
                : (f.control, f.label + "#" + (found.Where(g => g.label == f.label).ToList().FindIndex(g => g.control == f.control) + 1))).ToList();
        }

        /// <summary>
        /// The visible object of that name, or name#N, with a component T, the topmost root first.
        /// </summary>
        public static T Find<T>(string name) where T : Component
        {
            var found = Controls<T>();
            return found.FirstOrDefault(f => f.label == name).control ?? found.FirstOrDefault(f => f.label.StartsWith(name + "#")).control;
        }

        static string Press<T>(string name, Action<T> press) where T : Selectable
        {
            var control = Find<T>(name);
            if (control == null) return "There is no " + typeof(T).Name.ToLowerInvariant() + " named " + name + ".";
            if (!control.interactable) return name + " is not interactable.";
            press(control);
            return null;
        }

        /// <summary>
        /// Presses the button; answers why not when it can't be pressed, else null.
        /// </summary>
        public static string Click(string name)
        {
            return Press<Button>(name, b => b.onClick.Invoke());
        }

        public static string Slide(string name, float value)
        {
            return Press<Slider>(name, s => s.value = value);
        }

        public static string Toggle(string name)
        {
            // Only ever turns the toggle on; a click on a Unity Toggle flips it, so a toggle that
            // is already on would go off.
            return Press<Toggle>(name, t => t.isOn = true);
        }

        /// <summary>
        /// What the screen shows: per root, the visible texts, the images with a sprite and the
        /// controls.
        /// </summary>
        public static string Screen()
        {
            var labels = new Dictionary<Component, string>();
            foreach (var c in Controls<Selectable>()) labels[c.control] = c.label;
            var sb = new StringBuilder();
            foreach (var root in roots.ToList())
            {
                var lines = new List<string>();
                var controls = new List<string>();
                foreach (var o in root.Tree())
                {
                    if (!OnScreen(o)) continue;
                    var text = o.GetComponent<Text>();
                    if (text != null && text.text != "") lines.Add("  " + o.name + ": " + text.text);
                    var image = o.GetComponent<Image>();
                    if (image != null && image.sprite != null && image.fillAmount > 0f) lines.Add("  " + o.name + ": " + image.sprite.name + (image.fillAmount < 1f ? " (fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
                    var slider = o.GetComponent<Slider>();
                    if (slider != null) lines.Add("  " + o.name + ": " + slider.value.ToString(CultureInfo.InvariantCulture) + " in " + slider.minValue.ToString(CultureInfo.InvariantCulture) + ".." + slider.maxValue.ToString(CultureInfo.InvariantCulture));
                    var selectable = o.GetComponent<Selectable>();
                    if (selectable != null && !(selectable is Slider))
                    {
                        var toggle = selectable as Toggle;
                        controls.Add(labels[selectable] + (toggle != null ? (toggle.isOn ? " [on]" : " [off]") : "") + (selectable.interactable ? "" : " (disabled)"));
                    }
                }
                if (controls.Count > 0) lines.Add("  buttons: " + string.Join(", ", controls));
                if (lines.Count == 0) continue;
                sb.AppendLine("[" + root.name + "]");
                foreach (var line in lines) sb.AppendLine(line);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads commands until the input ends, prints the screen after each, then quits.
        /// </summary>
        public static void Console(TextReader input, TextWriter output)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                output.WriteLine("> " + line.Trim());
                string answer = null;
                float seconds = 0.5f;
                try
                {
                    switch (parts[0])
                    {
                        case "click":
                            answer = Click(parts[1]);
                            break;
                        case "slide":
                            answer = Slide(parts[1], float.Parse(parts[2], CultureInfo.InvariantCulture));
                            break;
                        case "toggle":
                            answer = Toggle(parts[1]);
                            break;
                        case "wait":
                            seconds = float.Parse(parts[1], CultureInfo.InvariantCulture);
                            break;
                        case "scene":
                            LoadScene(parts[1]);
                            break;
                        default:
                            answer = "Commands: click <button>, slide <slider> <value>, toggle <toggle>, wait <seconds>, scene <name>.";
                            break;
                    }
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
                {
                    answer = "Can't do that: " + e.Message;
                }
                if (answer != null) output.WriteLine(answer);
                Run(seconds);
                output.Write(Screen());
            }
            Quit();
        }
    }
}
