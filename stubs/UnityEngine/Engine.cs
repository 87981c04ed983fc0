// A stand-in for the Unity engine: the frame loop a host drives (Engine, not Unity's), messages,
// coroutines, time, input, PlayerPrefs, Application and Analytics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Host: runs frames as the engine would and collects what a player would see or hear.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        public static readonly List<string> Log = new List<string>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public int frame;
            public float until;
        }

        /// <summary>
        /// A fresh world: no objects, prefs, time, input, log or scenes.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) g.Remove();
            components.Clear();
            routines.Clear();
            Log.Clear();
            PlayerPrefs.values.Clear();
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            AppodealAds.Unity.Api.Appodeal.Reset();
        }

        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt) Step(dt);
        }

        public static void Step(float dt)
        {
            SceneManager.LoadPending();
            components.RemoveAll(c => c.destroyed);
            Enable(Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy));
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (Message(b, "Start", null) is IEnumerator start) StartCoroutine(b, start);
            }
            Time.Advance(dt);
            Physics.Step(dt);
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Message(b, "Update", null);
            foreach (NavMeshAgent a in components.OfType<NavMeshAgent>().ToList()) a.Tick();
            foreach (Animator a in components.OfType<Animator>().ToList()) a.Tick();
            Resume(false);
            Resume(true);
            Input.EndFrame();
            frame++;
        }

        static List<MonoBehaviour> Behaviours() { return components.OfType<MonoBehaviour>().ToList(); }

        /// <summary>
        /// Awake the first time, then OnEnable, for each behaviour still on an active object.
        /// </summary>
        internal static void Enable(IEnumerable<MonoBehaviour> behaviours)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Message(b, "Awake", null);
                }
                if (b.enabled && !b.destroyed) Message(b, "OnEnable", null);
            }
        }

        /// <summary>
        /// Calls the named method, of no parameters or one, on target; what it returns is handed back.
        /// </summary>
        internal static object Message(object target, string name, object arg)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
            return new Coroutine();
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            StartCoroutine(owner, Delayed(owner, methodName, time));
        }

        static IEnumerator Delayed(MonoBehaviour owner, string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Message(owner, methodName, null);
        }

        /// <summary>
        /// Drops the coroutines of destroyed or deactivated objects.
        /// </summary>
        internal static void StopCoroutines()
        {
            routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);
        }

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
            return true;
        }

        static void Resume(bool endOfFrame)
        {
            StopCoroutines();
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || (r.wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (r.wait is WaitForSeconds ? Time.time < r.until : !endOfFrame && r.frame == frame) continue;
                if (!Advance(r)) routines.Remove(r);
                StopCoroutines();
            }
        }
    }

    public sealed class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            // Real time moves by the host's step, not by the wall clock as in Unity; as in Unity,
            // it ignores timeScale.
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            deltaTime = time = realtimeSinceStartup = 0;
            timeScale = 1;
        }

        static Time() { Reset(); }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }

        /// <summary>
        /// Host: the key goes down in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>
        /// Host: holds or releases a button; it counts as down in the next frame after it is held.
        /// </summary>
        public static void SetButton(string buttonName, bool pressed)
        {
            if (pressed && held.Add(buttonName)) down.Add(buttonName);
            if (!pressed) held.Remove(buttonName);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            down.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
        }
    }

    /// <summary>
    /// Kept in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Nothing is written to disk, so prefs end with the process, unlike Unity, which keeps
        /// them between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
    }

    /// <summary>
    /// Opens and quits nothing: each call is logged.
    /// </summary>
    public static class Application
    {
        public static void OpenURL(string url) { Engine.Log.Add("url " + url); }
        public static void Quit() { Engine.Log.Add("quit"); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Only logged; Unity Analytics sends the event to its service.
        /// </summary>
        public static void CustomEvent(string customEventName) { Engine.Log.Add("analytics " + customEventName); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string active = "", pending;

        /// <summary>
        /// Host: the code that builds the named scene when it is loaded.
        /// </summary>
        public static void Register(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string sceneName) { pending = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>
        /// Every root object not kept by DontDestroyOnLoad goes, and the scene is built again.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending == null) return;
            active = pending;
            pending = null;
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null && !g.keep).ToList()) g.Remove();
            Engine.Log.Add("scene " + active);
            // A name with no registered builder still clears the scene and becomes active, where
            // Unity logs an error and loads nothing.
            if (scenes.TryGetValue(active, out Action build)) build();
        }

        internal static void Reset()
        {
            scenes.Clear();
            active = "";
            pending = null;
        }
    }
}
