// The host side of the engine stand-in: the one class that the start and the tests call (the game never
// does). It keeps the loaded objects, runs the frame loop at a fixed 1/60 s (Awake/OnEnable, Start, Update,
// invokes, coroutines, LateUpdate, deferred destroys, scene loads), registers scene builders and prefabs
// by name, and holds the device values and the saved-data folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        internal static float time, unscaledTime, deltaTime, unscaledDeltaTime, timeScale = 1f;
        internal static int frameCount;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Component> batchAdded = new List<Component>();
        static int batchDepth;
        static bool inFrame;
        static string pendingScene;

        static readonly Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        internal static bool BuildingAsset;

        /// <summary>Where every Debug line goes; standard output unless the caller sets it.</summary>
        public static Action<string> LogSink = Console.WriteLine;

        /// <summary>The lines logged as errors and exceptions since the last Reset.</summary>
        public static readonly List<string> Errors = new List<string>();

        /// <summary>The URLs the game opened (Application.OpenURL).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Application.persistentDataPath: the folder of saved data.</summary>
        public static string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string ActiveScene { get; private set; } = "";
        public static int ActiveSceneIndex { get; private set; }

        internal static void Write(string line)
        {
            if (line.StartsWith("Error: ") || line.StartsWith("Exception: ")) Errors.Add(line);
            LogSink?.Invoke(line);
        }

        // ---- registry ----------------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            var live = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.destroyed) live.Add(go);
            return live;
        }

        internal static IEnumerable<Component> LiveComponents(Type type, bool includeInactive)
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        /// <summary>Builds an asset (a prefab): its objects are kept out of the scene and get no messages.</summary>
        public static GameObject BuildPrefab(string path, Func<GameObject> build)
        {
            BuildingAsset = true;
            try
            {
                GameObject prefab = build();
                Assets[path] = prefab;
                return prefab;
            }
            finally { BuildingAsset = false; }
        }

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }

        // ---- lifecycle ---------------------------------------------------------------------------------

        internal static void BeginBatch() { batchDepth++; }

        internal static void EndBatch()
        {
            if (--batchDepth > 0) return;
            Component[] added = batchAdded.ToArray();
            batchAdded.Clear();
            foreach (Component c in added)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (batchDepth > 0) batchAdded.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            var visited = new List<GameObject>();
            Visit(go, visited);
            foreach (GameObject g in visited)
            {
                foreach (Component c in g.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (nowActive)
                    {
                        if (batchDepth > 0 && !mb.awoken) batchAdded.Add(mb);
                        else Wake(mb);
                    }
                    else
                    {
                        StopCoroutines(mb, co => true);
                        if (mb.awoken && mb.enabledField) Call(mb, "OnDisable", null);
                    }
                }
            }
        }

        static void Visit(GameObject go, List<GameObject> visited)
        {
            visited.Add(go);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelfField) Visit(child.gameObject, visited);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy) return;
            Call(mb, b.enabledField ? "OnEnable" : "OnDisable", null);
        }

        static bool Ready(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledField && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        // ---- messages by name --------------------------------------------------------------------------

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        // The method Unity would call: the most derived class declaring that name, any visibility.
        static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo none = null, one = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int count = m.GetParameters().Length;
                    if (count == 0) none = m;
                    else if (count == 1) one = m;
                }
                found = withArgument ? one ?? none : none ?? one;
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour target, string name, object argument)
        {
            MethodInfo m = FindMethod(target.GetType(), name, argument != null);
            if (m == null) return false;
            Invoke(target, m, argument);
            return true;
        }

        internal static object CallReturning(MonoBehaviour target, string name, object argument)
        {
            MethodInfo m = FindMethod(target.GetType(), name, argument != null);
            if (m == null) throw new MissingMethodException(target.GetType().Name, name);
            return Invoke(target, m, argument);
        }

        static object Invoke(MonoBehaviour target, MethodInfo m, object argument)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { argument ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- invokes -----------------------------------------------------------------------------------

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invocations.ToArray())
            {
                if (!invocations.Contains(inv) || inv.at > time) continue;
                if (inv.owner.destroyed) { invocations.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.at += inv.repeat;
                else invocations.Remove(inv);
                if (!Call(inv.owner, inv.method, null))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- coroutines --------------------------------------------------------------------------------

        class Resume
        {
            public float atTime;
            public int atFrame;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
        }

        static void Step(Coroutine co)
        {
            while (!co.finished)
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) Finish(co);
                    continue;
                }
                // Yield instructions become resume points that RunCoroutines checks. A
                // WaitForEndOfFrame reached before the coroutine pass (in Start, Update or an
                // invoke) resumes in that same frame's pass, ahead of LateUpdate. One reached
                // during or after the pass waits for the next frame's pass. Unity resumes it at
                // the end of the current frame, after rendering.
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (yielded is Coroutine other)
                {
                    if (other.finished) continue;
                    co.waitingFor = other;
                }
                else if (yielded is WaitForSeconds wait) co.waitingFor = new Resume { atTime = time + wait.seconds, atFrame = frameCount + 1 };
                else if (yielded is WaitForEndOfFrame) co.waitingFor = new Resume { atTime = time, atFrame = frameCount };
                else co.waitingFor = new Resume { atTime = time, atFrame = frameCount + 1 };
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.finished) continue;
                if (co.waitingFor is Coroutine other && !other.finished) continue;
                if (co.waitingFor is Resume r && (frameCount < r.atFrame || time < r.atTime)) continue;
                co.waitingFor = null;
                Step(co);
            }
        }

        // ---- destroy -----------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f) timedDestroy.Add(new KeyValuePair<Object, float>(obj, time + delay));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            foreach (var pair in timedDestroy.ToArray())
                if (pair.Value <= time) { timedDestroy.Remove(pair); pendingDestroy.Add(pair.Key); }
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform passed on its own falls to the last branch and is only marked destroyed,
            // with its GameObject left as it is; Unity refuses to destroy a Transform and logs an
            // error instead.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
                go.transform.AttachTo(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) DestroyComponent(c, c.gameObject.activeInHierarchy);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && !c.gameObject.isAsset)
            {
                if (mb.awoken && mb.enabledField && active) Call(mb, "OnDisable", null);
                if (mb.awoken) Call(mb, "OnDestroy", null);
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        // ---- scenes ------------------------------------------------------------------------------------

        /// <summary>Loads a registered scene now (between frames) or at the end of the running frame.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (inFrame) pendingScene = name;
            else DoLoadScene(name);
        }

        static void DoLoadScene(string name)
        {
            KeyValuePair<int, Action> scene = scenes[name];
            foreach (GameObject go in LiveObjects())
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            ActiveScene = name;
            ActiveSceneIndex = scene.Key;
            BeginBatch();
            try { scene.Value(); }
            finally { EndBatch(); }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", scene.Key);
        }

        // ---- the frame loop ----------------------------------------------------------------------------

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            // Each frame advances time by exactly FrameTime scaled by timeScale, however long it
            // really took, and steps physics once with that same delta. Unity measures real frame
            // times and runs physics on its own fixed timestep, which may run zero or several
            // times in one frame.
            frameCount++;
            unscaledDeltaTime = FrameTime;
            deltaTime = FrameTime * timeScale;
            time += deltaTime;
            unscaledTime += FrameTime;
            inFrame = true;
            try
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (!Ready(mb) || mb.started) continue;
                    mb.started = true;
                    MethodInfo start = FindMethod(mb.GetType(), "Start", false);
                    if (start == null) continue;
                    object result = Invoke(mb, start, null);
                    if (result is IEnumerator routine) StartCoroutine(mb, routine, "Start");
                }
                Physics.Step(deltaTime);
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (Ready(mb) && mb.started) Call(mb, "Update", null);
                RunInvokes();
                RunCoroutines();
                Animator.Step(deltaTime);
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (Ready(mb) && mb.started) Call(mb, "LateUpdate", null);
                FlushDestroy();
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                DoLoadScene(name);
            }
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        // ---- input: one finger on the screen ------------------------------------------------------------

        public static void Touch(float x, float y) { Input.Set(new Vector2(x, y), TouchPhase.Began); }

        public static void Drag(float x, float y) { Input.Set(new Vector2(x, y), TouchPhase.Moved); }

        public static void Lift()
        {
            if (Input.touchCount > 0) Input.Set(Input.GetTouch(0).position, TouchPhase.Ended);
        }

        /// <summary>Quitting: OnApplicationQuit is sent and the PlayerPrefs are written, as Unity does.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken) Call(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Drops every object and timer, as a new start of the program does; saved data stays on disk.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invocations.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            batchAdded.Clear();
            batchDepth = 0;
            pendingScene = null;
            Errors.Clear();
            OpenedUrls.Clear();
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
            ActiveScene = "";
            DataPath = dataPath;
            PlayerPrefs.Unload();
            // A fixed seed means each run draws the same random numbers; Unity seeds its generator
            // differently at each start of the player.
            Random.InitState(0);
            Physics.Reset();
            Input.Reset();
            Social.Reset();
            global::Everyplay.Reset();
            Purchasing.UnityPurchasing.PayPurchases(false);
            Advertisements.Advertisement.MakeVideoAvailable(false);
        }
    }
}
