// Stand-in for the Unity engine (UnityEngine.dll): the engine loop and its static services (Time, Debug,
// Application, Screen, Input, LayerMask). Not Unity's code; only the members Card Slugger calls.
// Engine itself is NOT a Unity API: it is the hidden host that the player stand-in and the tests drive
// (scenes, layers, folders, screen size, one frame per Tick, the live objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // A prefab that Resources loads from a text file gets that text through this (see Resources).
        public interface ITextResource { void LoadText(string text); }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> layers = new List<string>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> later = new List<KeyValuePair<Object, float>>();
        static string pendingLevel;
        internal static Stopwatch clock = Stopwatch.StartNew();

        public static string ResourcesFolder = "Resources";
        public static string PlayerPrefsFile = "PlayerPrefs.txt";
        public static string LoadedLevel { get; private set; } = string.Empty;

        static Engine() { Reset(); }

        // Destroys everything and forgets scenes, layers, time and the loaded resources.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            keep.Clear();
            scenes.Clear();
            coroutines.Clear();
            later.Clear();
            layers.Clear();
            layers.AddRange(new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null });
            pendingLevel = null;
            LoadedLevel = string.Empty;
            Time.time = Time.deltaTime = 0f;
            Time.frameCount = 0;
            clock = Stopwatch.StartNew();
            Resources.Clear();
            PlayerPrefs.Forget();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static int RegisterLayer(string name)
        {
            int i = layers.IndexOf(name);
            if (i >= 0) return i;
            if (layers.Count >= 32) throw new InvalidOperationException("No free layer for " + name);
            layers.Add(name);
            return layers.Count - 1;
        }
        internal static int NameToLayer(string name) { return name == null ? -1 : layers.IndexOf(name); }
        internal static string LayerToName(int layer) { return layer >= 0 && layer < layers.Count ? layers[layer] ?? string.Empty : string.Empty; }

        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

        // The live GameObjects of the scene, active or not, in the order they were made.
        public static IList<GameObject> Objects { get { return objects.ToArray(); } }

        // Loads a scene now (the player's first scene); Application.LoadLevel waits for the end of the frame.
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !keep.Contains(go)) go.DestroyNow();
            LoadedLevel = name;
            build();
        }

        // One frame: Start, Update, coroutines, LateUpdate, then timed destruction and a pending level load.
        public static void Tick(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live)
                if (!b.started && Runs(b)) { b.started = true; b.Call("Start"); }
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b) && b.Has("Update")) b.Call("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.Ready()) c.Run();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b) && b.Has("LateUpdate")) b.Call("LateUpdate");

            foreach (KeyValuePair<Object, float> d in later.ToArray())
                if (Time.time >= d.Value) { later.Remove(d); Object.Destroy(d.Key); }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }

        #region Used by the stand-in itself
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Unregister(GameObject go) { objects.Remove(go); keep.Remove(go); }
        internal static void KeepOnLoad(GameObject go) { keep.Add(go); }
        internal static void LoadLevelAtEndOfFrame(string name) { pendingLevel = name; }
        internal static void DestroyLater(Object o, float when) { later.Add(new KeyValuePair<Object, float>(o, when)); }

        internal static GameObject FindActive(string name)
        {
            return objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        // The scene's objects (and their components) of that type, as an array of that type.
        internal static Object[] Collect(Type type, bool includeInactive, bool includeAssets)
        {
            IEnumerable<GameObject> gos = objects.Where(g => includeInactive || g.activeInHierarchy);
            if (includeAssets) gos = gos.Concat(Resources.AssetObjects());
            List<Object> found = new List<Object>();
            foreach (GameObject go in gos)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            if (includeAssets) found.AddRange(Resources.LoadedObjects().Where(o => type.IsInstanceOfType(o)));
            Array typed = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
            return (Object[])typed;
        }

        // An object whose activeInHierarchy changed tells its scripts (and those of its children).
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy == wasActive) return;
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (wasActive) c.Deactivate();
                    else if (g.activeInHierarchy) c.Activate();
                }
        }

        // The object and the children whose own active flag is set (the others did not change).
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Run();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (routine == null || c.routine == routine)) c.done = true;
        }
        #endregion
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Measured from the clock that Engine.Reset restarts, so it drops back to zero on every
        /// Reset. In Unity it keeps counting from the start of the application.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.clock.Elapsed.TotalSeconds; } }
    }

    // Each message is one line on standard output.
    public static class Debug
    {
        static void Print(string prefix, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            // Line breaks become " | " so each message stays on one line of standard output. Unity
            // keeps multi-line messages as they are and writes them to its own log and console.
            Console.WriteLine(prefix + s.Replace("\r", string.Empty).Replace("\n", " | "));
        }
        public static void Log(object message) { Print(string.Empty, message); }
        public static void LogWarning(object message) { Print("Warning: ", message); }
        public static void LogError(object message) { Print("Error: ", message); }
        public static void LogException(Exception e) { Print("Exception: ", e); }
    }

    public static class Application
    {
        /// <summary>
        /// Always true here. In Unity it is false in the editor when play mode is not running.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return Engine.LoadedLevel; } }
        public static void LoadLevel(string name) { Engine.LoadLevelAtEndOfFrame(name); }
        // The browser is not rebuilt: the address is printed.
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed starting size of 320 by 480 that only Engine.SetScreenSize changes. Unity
        /// reports the size of the real window or display.
        /// </summary>
        public static int width { get; internal set; } = 320;
        public static int height { get; internal set; } = 480;
    }

    /// <summary>
    /// Only these five of Unity's key codes exist here, with the same numeric values as Unity's.
    /// </summary>
    public enum KeyCode { None = 0, Tab = 9, Escape = 27, UpArrow = 273, DownArrow = 274 }

    // Nothing is ever pressed here.
    public static class Input
    {
        /// <summary>
        /// Always false, whatever the key. Unity reports whether the key went down during the
        /// current frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) { return Engine.NameToLayer(layerName); }
        public static string LayerToName(int layer) { return Engine.LayerToName(layer); }
    }
}
