// Stand-in for the engine's player loop: scenes, frames, script messages, coroutines, Invoke,
// deferred Destroy, Time and Input. The player (player/) drives it through the public members of
// Engine; the game's scripts only see the engine's own API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static bool s_Loading;
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<Routine> s_Routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string s_PendingScene;
        static float s_FixedTime;
        internal static int s_Frame;
        internal static event Action s_AfterUpdate;

        /// <summary>Set by Application.Quit; the player stops when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as it does on a device.</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        public static IReadOnlyList<GameObject> Roots => s_Roots;

        public static void RegisterScene(string name, Action builder) => s_Scenes[name] = builder;

        /// <summary>Feeds the primary pointer for the next frame: where it is, whether it is held, and whether the press is on UI.</summary>
        public static void SetPointer(Vector2 position, bool held, bool onUI) => Input.Feed(position, held, onUI);

        /// <summary>Destroys the scene's objects, then builds the named scene; its objects wake once all are in place.</summary>
        public static void LoadScene(string name)
        {
            foreach (var root in s_Roots.ToArray()) DestroyNow(root);
            s_Loading = true;
            try { s_Scenes[name](); }
            finally { s_Loading = false; }
            foreach (var root in s_Roots.ToArray()) RefreshTree(root);
        }

        internal static void RequestScene(string name) => s_PendingScene = name;

        public static void Frame()
        {
            s_Frame++;
            Time.Advance();
            Input.BeginFrame();
            s_FixedTime += Time.deltaTime;
            // A script enabled this frame gets FixedUpdate in this loop before Start runs below,
            // whereas Unity calls Start before a script's first FixedUpdate.
            while (s_FixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedTime -= Time.fixedDeltaTime;
                foreach (var mb in Running()) Send(mb, "FixedUpdate");
                Physics.Step();
            }
            foreach (var mb in Running())
                if (!mb.m_Started && mb.m_Running) { mb.m_Started = true; Send(mb, "Start"); }
            foreach (var mb in Running())
                if (mb.m_Running) Send(mb, "Update");
            foreach (var r in s_Routines.ToArray())
                if (!r.done && r.frame != s_Frame && r.Ready()) r.Step();
            s_Routines.RemoveAll(r => r.done);
            foreach (var inv in s_Invokes.ToArray())
                if (inv.time <= Time.time && s_Invokes.Remove(inv) && !inv.owner.m_Destroyed) Send(inv.owner, inv.method);
            s_AfterUpdate?.Invoke();
            foreach (var c in s_Components.ToArray())
                if (c is AudioSource a) a.Tick();
            ProcessDestroyQueue();
            if (s_PendingScene != null)
            {
                var scene = s_PendingScene;
                s_PendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Sends OnApplicationQuit to every script, as the engine does when the player closes.</summary>
        public static void Quit()
        {
            foreach (var c in s_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Awoken) Send(mb, "OnApplicationQuit");
        }

        /// <summary>Throws everything away: objects, coroutines, invokes, tweens, time and input.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray()) DestroyNow(root);
            s_DestroyQueue.Clear();
            s_Routines.Clear();
            s_Invokes.Clear();
            s_PendingScene = null;
            s_FixedTime = 0;
            QuitRequested = false;
            Exceptions.Clear();
            Time.Reset();
            Input.Feed(Vector2.zero, false, false);
            Input.BeginFrame();
            Physics.s_Touching.Clear();
            s_ResetHooks?.Invoke();
        }

        internal static event Action s_ResetHooks;

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (var c in s_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_Running && !mb.m_Destroyed) yield return mb;
        }

        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);
        internal static void Register(Component c) => s_Components.Add(c);

        internal static void RefreshTree(GameObject go)
        {
            foreach (var g in go.SelfAndDescendants())
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b) b.Refresh();
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (s_Methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            return s_Methods[(type, name, args)] = m;
        }

        /// <summary>Calls a script message if the script has one; an exception is logged and the frame goes on.</summary>
        internal static void Send(Behaviour target, string message, params object[] args)
        {
            var m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("[exception] " + e);
        }

        internal static void QueueDestroy(Object obj) => s_DestroyQueue.Add(obj);

        static void ProcessDestroyQueue()
        {
            while (s_DestroyQueue.Count > 0)
            {
                var batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is Component single && !(obj is Transform))
            {
                single.gameObject.m_Components.Remove(single);
                EndComponent(single);
                return;
            }
            // Destroying a Transform falls through to here and marks it destroyed, so it then
            // compares equal to null while its GameObject lives on; Unity refuses to destroy a
            // Transform and logs an error instead.
            if (!(obj is GameObject go)) { obj.m_Destroyed = true; return; }
            var t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            var all = new List<GameObject>(go.SelfAndDescendants());
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is Behaviour b && b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components.ToArray()) EndComponent(c);
                g.m_Destroyed = true;
            }
        }

        static void EndComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.m_Running) { b.m_Running = false; Send(b, "OnDisable"); }
                if (b.m_Awoken) Send(b, "OnDestroy");
            }
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvokes(mb); }
            c.m_Destroyed = true;
            s_Components.Remove(c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            s_Routines.Add(r);
            r.Step();
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var r in s_Routines)
                if (r.owner == (object)owner) r.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) => s_Invokes.Add((owner, method, Time.time + time));

        internal static void CancelInvokes(MonoBehaviour owner) => s_Invokes.RemoveAll(i => i.owner == (object)owner);

        /// <summary>A running coroutine: a stack of enumerators, so that a yielded IEnumerator runs nested to its end.</summary>
        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public bool done;
            public int frame;
            public readonly Coroutine handle = new Coroutine();

            public bool Ready()
            {
                switch (wait)
                {
                    case WaitForSeconds _: return Time.time >= resumeAt;
                    case CustomYieldInstruction c: return !c.keepWaiting;
                    case AsyncOperation a: return a.isDone;
                    case Coroutine co: return co.done;
                    default: return true;
                }
            }

            public void Step()
            {
                frame = s_Frame;
                while (!done)
                {
                    if (stack.Count == 0) { done = handle.done = true; return; }
                    var top = stack.Peek();
                    bool more;
                    try { more = top.MoveNext(); }
                    catch (Exception e) { LogException(e); done = handle.done = true; return; }
                    if (!more) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                    wait = top.Current;
                    if (wait is WaitForSeconds w) resumeAt = Time.time + w.m_Seconds;
                    return;
                }
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { internal bool done; }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Unlike Unity's, this class does not implement IEnumerator, so it works only as a value
    /// yielded from a coroutine, not as a routine passed to StartCoroutine.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Scaled and unscaled time; a frame is 1/60 s.</summary>
    public static class Time
    {
        /// <summary>
        /// Fixed at 1 with no setter, unlike Unity, where scripts can set timeScale to slow, speed
        /// up or pause scaled time.
        /// </summary>
        public static float timeScale { get; } = 1;
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, whereas Unity measures the real frame time; with
        /// the 0.02 s fixed step, frame 1 runs no FixedUpdate and frames 2 to 6 run one each, so 5
        /// steps fall in every 6 frames.
        /// </summary>
        public static float unscaledDeltaTime => 1f / 60;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        /// <summary>
        /// Read-only here at Unity's default of 0.02 s, which Unity lets scripts change.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; private set; }
        internal static void Advance() => time += deltaTime;
        internal static void Reset() { time = 0; }
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
    }

    /// <summary>The primary pointer as the player feeds it: a mouse button that also counts as touch 0 while held.</summary>
    public static class Input
    {
        static Vector2 s_NextPosition, s_Position;
        static bool s_NextHeld, s_Held, s_WasHeld, s_NextOnUI;
        internal static bool s_PressOnUI;

        internal static void Feed(Vector2 position, bool held, bool onUI)
        {
            s_NextPosition = position;
            s_NextHeld = held;
            s_NextOnUI = onUI;
        }

        internal static void BeginFrame()
        {
            s_WasHeld = s_Held;
            s_Held = s_NextHeld;
            s_Position = s_NextPosition;
            if (s_Held && !s_WasHeld) s_PressOnUI = s_NextOnUI;
        }

        public static Vector3 mousePosition => s_Position;
        /// <summary>
        /// Only button 0 is reported; buttons 1 and 2 always give false, where Unity reports the
        /// right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Held && !s_WasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_Held && s_WasHeld;
        /// <summary>
        /// A held pointer counts as one touch here, while in Unity a mouse button is not a touch,
        /// so touchCount stays 0 for mouse input.
        /// </summary>
        public static int touchCount => s_Held ? 1 : 0;

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { fingerId = 0 };
        }
    }
}
