// Stand-in for the game engine: the frame loop, life cycle, coroutines, instantiation, destruction and scene loading,
// plus the host side (Engine.Frame, Engine.Reset, scene builders) that takes the place of the engine's player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host side: what the engine's player would do. Not part of the engine's scripting API.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pending = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> delayed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static int suppress, pendingScene = -1;
        static bool inFrame;

        /// <summary>Set by Application.Quit: the host loop should end.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Registers the builder that SceneManager.LoadScene(index) runs.</summary>
        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float seconds)
        {
            inFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.t += Time.deltaTime;
            Time.ut += seconds;
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once per frame here, however long the frame is. Unity runs
            // it on a fixed timestep, zero or more times per frame.
            ForEach("FixedUpdate");
            Physics2D.Step();
            Input.SendMouseMessages();
            RunStarts();
            // Only Update is sent here, and LateUpdate is never called. Unity calls LateUpdate on
            // every active behaviour after Update and after the coroutines resumed by yield null.
            ForEach("Update");
            RunCoroutines(false);
            RunCoroutines(true);
            foreach (var d in delayed.ToArray())
                if (d.Value <= Time.t + 1e-6) { delayed.Remove(d); pending.Add(d.Key); }
            FlushDestroys();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done);
            inFrame = false;
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadScene(s);
            }
        }

        /// <summary>Destroys everything and clears time, input and prefs, so that each test starts clean.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear();
            coroutines.Clear(); pending.Clear(); delayed.Clear();
            Time.t = Time.ut = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Clear();
            Physics2D.Clear();
            PlayerPrefs.DeleteAll();
            Random.InitState(1);
            QuitRequested = false;
            suppress = 0;
            pendingScene = -1;
            inFrame = false;
        }

        internal static void LoadScene(int index)
        {
            // Outside a frame this stub swaps the scene at once. Unity's SceneManager.LoadScene
            // always finishes the load in the next frame.
            if (inFrame) { pendingScene = index; return; }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.tr.parentTr == null && !go.keepOnLoad) DestroyNow(go);
            FlushDestroys();
            if (!scenes.TryGetValue(index, out Action build))
                throw new ArgumentException("Scene " + index + " is not registered.");
            build();
        }

        static bool Suppressed => suppress > 0;

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider2D col) colliders.Add(col);
            else if (c is Rigidbody2D rb) bodies.Add(rb);
            else if (c is Camera cam) cameras.Add(cam);
        }

        // ---- life cycle ----

        internal static void Activate(Component c)
        {
            if (Suppressed || !(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            var list = new List<GameObject>();
            var stack = new Stack<GameObject>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                list.Add(go);
                for (int i = go.tr.children.Count - 1; i >= 0; i--) stack.Push(go.tr.children[i].go);
            }
            return list;
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (Suppressed || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                foreach (GameObject g in Tree(go))
                    foreach (Component c in g.components.ToArray())
                        if (g.activeInHierarchy) Activate(c);
            }
            else if (was && !now)
            {
                foreach (GameObject g in Tree(go))
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) Disable(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (Suppressed || !mb.awoken || mb.destroyed) return;
            if (mb.enabled) Activate(mb);
            else if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        static void ForEach(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, method);
        }

        /// <summary>Calls the most derived method of that name (public or not) with no or one argument.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            Type type = mb.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.go.objectName + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)mb && !c.done && match(c)) c.done = true;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.done = true; return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = top.Current;
                c.yieldFrame = Time.frameCount;
                if (c.waitFor is WaitForSeconds w) c.resumeAt = Time.t + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                bool ready;
                if (c.waitFor is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (c.waitFor is Coroutine other) ready = other.done;
                else if (c.waitFor is WaitForSeconds) ready = Time.frameCount > c.yieldFrame && Time.t >= c.resumeAt - 1e-6;
                else ready = Time.frameCount > c.yieldFrame;
                if (ready) Step(c);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0) delayed.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
            else if (!pending.Contains(obj)) pending.Add(obj);
        }

        static void FlushDestroys()
        {
            while (pending.Count > 0)
            {
                Object[] now = pending.ToArray();
                pending.Clear();
                foreach (Object o in now) DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                if (go.activeInHierarchy)
                    foreach (GameObject g in tree)
                        foreach (Component c in g.components.ToArray())
                            if (c is MonoBehaviour mb) Disable(mb);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
                go.tr.parentTr = null;
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform is silently ignored here. Unity refuses it and logs an
                // error.
                if (comp is Transform) return;
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.go.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        // ---- instantiation ----

        /// <summary>
        /// Deep copy of a hierarchy: a new instance of each component with its public and [SerializeField] fields
        /// copied, references into the copied hierarchy pointed at the copies, lists and arrays copied.
        /// </summary>
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent, bool worldStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) throw new NotSupportedException("Only game objects and components can be instantiated.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            suppress++;
            try
            {
                copy = CloneTree(src, null, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.objectName = src.objectName + "(Clone)";
                Transform t = copy.tr;
                t.lp = src.tr.position;
                t.lr = src.tr.rotation;
                if (parent != null)
                {
                    t.SetParent(parent, worldStays);
                    if (!worldStays) { t.lp = src.tr.lp; t.lr = src.tr.lr; }
                    t.ls = src.tr.ls;
                }
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            }
            finally { suppress--; }
            if (copy.activeInHierarchy) ActiveChanged(copy, false);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parentCopy, Dictionary<object, object> map)
        {
            var go = new GameObject(src.objectName) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.tr] = go.tr;
            go.tr.lp = src.tr.lp; go.tr.lr = src.tr.lr; go.tr.ls = src.tr.ls;
            if (parentCopy != null) { go.tr.parentTr = parentCopy; parentCopy.children.Add(go.tr); }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = go;
                go.components.Add(n);
                Added(n);
                map[c] = n;
            }
            foreach (Transform child in src.tr.children) CloneTree(child.go, go.tr, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (!fields.TryGetValue(t, out FieldInfo[] list))
                    fields[t] = list = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)))).ToArray();
                foreach (FieldInfo f in list) f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)v) l.Add(CloneValue(e, map));
                return l;
            }
            // Any other reference value, such as an instance of a [Serializable] class or a
            // Dictionary, is shared with the original here. Unity's Instantiate deep-copies
            // serializable classes and leaves fields of non-serializable types at the value the
            // new instance starts with.
            return v;
        }
    }

    public static class Time
    {
        internal static double t, ut;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)t;
        public static float unscaledTime => (float)ut;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// frameCount is internal here, while Unity's Time.frameCount is public.
        /// </summary>
        internal static int frameCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
    }

    public static class Application
    {
        /// <summary>
        /// This stub only raises a flag for the host loop. Unity shuts the built player down, and
        /// ignores the call in the editor.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values here. Unity reports the real window or screen resolution.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum CursorLockMode { None }

    public static class Cursor
    {
        /// <summary>
        /// Setting visible or lockState only stores the value here, whereas Unity changes the
        /// system cursor. CursorLockMode here has only None, while Unity's also has Locked and
        /// Confined.
        /// </summary>
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Destroys every object not kept on load and runs the registered builder; inside a frame, at its end.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.UI
{
    // The scripts import this namespace but use none of its types.
    internal static class Namespace { }
}
