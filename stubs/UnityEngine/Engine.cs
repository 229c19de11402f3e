// Stand-in for the Unity player loop. Engine is the host's handle: Step() plays one frame of
// 1/60 s (due FixedUpdate steps of 0.02 s with physics, Start, Update, coroutines, LateUpdate,
// due Invokes, then deferred destroys and a pending scene load); Run(seconds) plays frames.
// Lifecycle methods are found by reflection, private ones included, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, MethodInfo method, float at)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingScene;
        internal static string activeScene = "";
        internal static int frame, fixedStep;

        /// <summary>The host registers what each scene holds; LoadScene calls it.</summary>
        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>A key press that Input.anyKeyDown reports for the next frame.</summary>
        public static void PressAnyKey() => Input.pressed = true;

        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds - FrameTime / 2; Time.time < end;) Step();
        }

        public static void Step()
        {
            frame++;
            Time.time += FrameTime;
            StartPending();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Call("FixedUpdate");
                Physics.Step();
                Time.inFixedStep = false;
                fixedStep++;
                Resume(c => c.wait is WaitForFixedUpdate && c.step < fixedStep);
            }
            StartPending();
            Call("Update");
            // Only a null, WaitForSeconds or WaitForFixedUpdate yield is ever resumed here. A
            // routine that yields anything else, such as another Coroutine that Unity would wait
            // for, stays suspended until it is stopped.
            Resume(c => c.frame < frame && (c.wait == null || c.wait is WaitForSeconds w && Time.time >= c.resumeAt));
            Call("LateUpdate");
            foreach (var call in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(call);
                if (call.owner) Run(call.owner, call.method, null);
            }
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            Input.pressed = false;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.Where(o => !o.keep && o.transform.parent == null).ToList()) DestroyNow(go);
                activeScene = scene;
                scenes[scene]();
            }
        }

        /// <summary>
        /// A fresh start of the program: every object, routine and timer goes, and PlayerPrefs are read
        /// again from their file.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            routines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            pendingScene = null;
            activeScene = "";
            Time.time = Time.fixedTime = 0;
            frame = fixedStep = 0;
            Input.pressed = false;
            Resources.Clear();
            PlayerPrefs.Reload();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // Unity seeds its generator differently on each launch. Here every reset starts again
            // from seed 0, so runs repeat.
            Random.InitState(0);
        }

        internal static void LoadScene(string name)
        {
            // For a scene that is not in the build, Unity logs an error and goes on, while here
            // the call throws.
            if (!scenes.ContainsKey(name)) throw new ArgumentException($"Scene '{name}' is not registered by the host");
            pendingScene = name;
        }

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.awoken))
            {
                if (!b.isActiveAndEnabled || b.destroyed) continue;
                b.started = true;
                // An IEnumerator Start is only invoked here, so its body never runs. Unity runs
                // such a Start as a coroutine.
                Run(b, "Start");
            }
        }

        private static void Call(string name)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Run(b, name);
        }

        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b && b.awoken) Run(b, Find(b.GetType(), name, 1), arg);
        }

        private static void Run(MonoBehaviour b, string name) => Run(b, Find(b.GetType(), name, 0), null);

        private static void Run(MonoBehaviour b, MethodInfo m, object arg)
        {
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name)] = found;
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Run(b, "Awake");
            }
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            c.step = fixedStep;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        private static void Resume(Func<Coroutine, bool> due)
        {
            routines.RemoveAll(c => c.done || !c.owner || !c.owner.gameObject.activeInHierarchy);
            foreach (Coroutine c in routines.ToList())
                if (!c.done && c.owner && due(c)) Advance(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in routines.Where(c => c.owner == owner)) c.done = true;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in routines.Where(c => !c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time) =>
            invokes.Add((owner, Find(owner.GetType(), name, 0), Time.time + time));

        internal static void CancelInvoke(MonoBehaviour owner) => invokes.RemoveAll(i => ReferenceEquals(i.owner, owner));

        internal static void Destroy(Object obj)
        {
            if (obj) toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken) Run(b, "OnDestroy");
                    StopCoroutines(b);
                    CancelInvoke(b);
                }
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }
    }

    public static class Time
    {
        internal static bool inFixedStep;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// Unity lets fixedDeltaTime be set; here it is read-only and fixed at Unity's default of
        /// 0.02.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Every frame lasts exactly FrameTime here, so deltaTime never varies. In Unity it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : Engine.FrameTime;
        public static float unscaledDeltaTime => Engine.FrameTime;
    }

    public class YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal bool done;
        internal int frame, step;
        internal float resumeAt;

        internal void Stop() => done = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public static class Input
    {
        internal static bool pressed;
        public static bool anyKeyDown => pressed;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is always 1920 by 1080 here, while Unity reports the real window or
        /// display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The host may set it to NotReachable to play an offline device.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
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
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
