// Stand-in for the Unity engine's player loop: messages found by name, coroutines, Invoke timers,
// delayed Destroy and scene loading. The host (the example or a test) registers how a scene is
// built and drives the loop with Frame and Run; engine scenes themselves are not written here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float until;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;
        internal static string activeScene = "";

        /// <summary>Counts changes to what is in the scene, so physics can keep its lists between them.</summary>
        internal static int version;

        /// <summary>The length of one frame that Run uses, in unscaled seconds.</summary>
        public static float FrameTime = 0.02f;

        /// <summary>Registers how a scene is built, for SceneManager.LoadScene.</summary>
        public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

        /// <summary>Makes an empty template outside the scene: it gets no messages until instantiated.</summary>
        public static GameObject Prefab(string prefabName)
        {
            return new GameObject(prefabName) { isPrefab = true };
        }

        /// <summary>Unloads every object and builds the scene now, then wakes its objects.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            activeScene = sceneName;
            Time.timeSinceLevelLoad = 0f;
            building = true;
            try { scenes[sceneName](); }
            finally { building = false; }
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) Refresh(go);
        }

        /// <summary>Runs frames of FrameTime for the given unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += FrameTime) Frame(FrameTime);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float t = 0f; t < maxSeconds; t += FrameTime)
            {
                if (condition()) return true;
                Frame(FrameTime);
            }
            return condition();
        }

        public static void Frame(float unscaledDelta)
        {
            Time.frameCount++;
            Input.BeginFrame();
            CrossPlatformInputManager.BeginFrame();

            foreach (var mb in Live().Where(b => !b.started)) Start(mb);

            float scaled = unscaledDelta * Time.timeScale;
            Time.fixedAccumulator += scaled;
            // Unlike Unity, which caps how much time one frame may feed to the fixed step
            // (Time.maximumDeltaTime), this loop runs as many FixedUpdate and physics steps as the
            // accumulated scaled time allows, so one long frame runs them all.
            while (Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.time += Time.fixedDeltaTime;
                Time.timeSinceLevelLoad += Time.fixedDeltaTime;
                scaled -= Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.time += scaled;
            Time.timeSinceLevelLoad += scaled;
            Time.deltaTime = unscaledDelta * Time.timeScale;

            Send("Update");
            ResumeCoroutines(false);
            foreach (var inv in invokes.Where(i => i.due <= Time.time + 1e-5f).ToList())
            {
                if (!invokes.Contains(inv) || inv.owner.destroyed) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else invokes.Remove(inv);
                Call(inv.owner, inv.method);
            }
            Send("LateUpdate");
            ResumeCoroutines(true);

            foreach (var pair in pendingDestroys.Where(p => p.Value <= Time.time + 1e-5f).ToList())
            {
                pendingDestroys.Remove(pair);
                DestroyNow(pair.Key);
            }

            Input.EndFrame();
            CrossPlatformInputManager.EndFrame();

            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                LoadScene(sceneName);
            }
        }

        internal static void RequestScene(string sceneName) { pendingScene = sceneName; }

        static IEnumerable<MonoBehaviour> Live() { return behaviours.Where(b => b.live).ToList(); }

        /// <summary>Start runs once, before the behaviour's first update of any kind.</summary>
        static void Start(MonoBehaviour mb)
        {
            if (!mb.live || mb.started) return;
            mb.started = true;
            if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
        }

        static void Send(string message)
        {
            foreach (var mb in Live())
            {
                Start(mb);
                if (mb.live) Call(mb, message);
            }
        }

        /// <summary>Sends a message to every awake behaviour of the object, enabled or not.</summary>
        internal static void SendMessage(GameObject go, string message, object arg)
        {
            // With no receiving method this just does nothing, while Unity's SendMessage by
            // default logs a "has no receiver" error.
            if (!go.activeInHierarchy || !go.InScene) return;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
                if (mb.awoken) Call(mb, message, arg);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message by name; like the engine, an exception is logged and play goes on.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var method = FindMethod(mb.GetType(), name);
            if (method == null) return null;
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Brings every behaviour under the object up to date: Awake, OnEnable, OnDisable.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) UpdateBehaviour(mb);
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void UpdateBehaviour(MonoBehaviour mb)
        {
            if (building) return;
            var go = mb.gameObject;
            Func<bool> active = () => go.activeInHierarchy && go.InScene && !mb.destroyed;
            if (!mb.awoken && active())
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            // Awake may have switched things, so the state is read again.
            bool want = mb.awoken && mb.enabled && active();
            if (want && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!want && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            if (!go.activeInHierarchy) StopCoroutines(mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            var co = new Coroutine { owner = mb, routine = routine };
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb) { coroutines.RemoveAll(c => c.owner == mb); }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            co.wait = co.routine.Current;
            co.frame = Time.frameCount;
            if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                // A yielded Coroutine falls to the last case and resumes on the next frame,
                // whereas Unity waits until that nested coroutine has finished.
                bool ready = endOfFrame
                    ? co.wait is WaitForEndOfFrame
                    : co.wait is WaitForSeconds ? Time.time + 1e-5f >= co.until
                    : !(co.wait is WaitForEndOfFrame) && co.frame < Time.frameCount;
                if (ready) Step(co);
            }
        }

        /// <summary>
        /// A method name that the behaviour lacks is dropped silently when it comes due (Call finds
        /// nothing), whereas Unity logs an error that the method couldn't be called.
        /// </summary>
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { owner = mb, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null) return;
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        /// <summary>OnDisable, then OnDestroy, for the object and everything under it; then it is gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            version++;
            var go = obj as GameObject;
            var comps = go != null ? go.GetComponentsInChildren<Component>(true).ToList() : new List<Component> { (Component)obj };
            var dying = comps.OfType<MonoBehaviour>().ToList();
            foreach (var mb in dying.Where(b => b.live))
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            foreach (var mb in dying.Where(b => b.awoken)) Call(mb, "OnDestroy");
            foreach (var c in comps)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    StopCoroutines(mb);
                    invokes.RemoveAll(i => i.owner == mb);
                }
                // Unity refuses to destroy a Transform and logs an error; here destroying a
                // Transform alone marks its GameObject destroyed and drops it from the object
                // list, while the object's other components are left as they were.
                if (c is Transform t)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            if (go != null && go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }
    }
}
