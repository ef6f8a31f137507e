// Stand-in for the Unity engine: the player loop. It keeps the scene's objects, sends the messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines and Invoke,
// and clones objects for Instantiate. A host (the example program or a test) calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        /// <summary>Seconds of game time that one frame lasts.</summary>
        public static float FrameStep = 1f / 30f;

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<ScriptableObject> s_scriptables = new List<ScriptableObject>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static List<Component> s_pending;
        static int s_suspended;

        class Invocation { public MonoBehaviour target; public string method; public float at; }

        /// <summary>Forgets every object, as a fresh start of the player does (tests start from here).</summary>
        public static void Reset() {
            foreach (var g in AllObjects().ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            foreach (var so in s_scriptables) so.destroyed = true;
            s_roots.Clear(); s_components.Clear(); s_scriptables.Clear(); s_coroutines.Clear();
            s_invokes.Clear(); s_destroys.Clear(); s_pending = null; s_suspended = 0;
            Time.Reset();
            Input.Reset();
            Application.ResetEvents();
            Resources.ClearCache();
            EventSystems.EventSystem.current = null;
        }

        /// <summary>Builds a scene the way Unity loads one: every Awake and OnEnable (in execution order) after all objects exist.</summary>
        public static void LoadScene(Action build) {
            s_pending = new List<Component>();
            try { build(); } finally {
                var pending = s_pending; s_pending = null;
                foreach (var c in pending.OrderBy(ExecutionOrder)) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        // ---- registry -------------------------------------------------------------------------
        internal static void Register(GameObject go) { s_roots.Add(go); }
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
        internal static int RootIndex(GameObject go) { return s_roots.IndexOf(go); }
        internal static void SetRootIndex(GameObject go, int i) {
            s_roots.Remove(go); s_roots.Insert(Math.Max(0, Math.Min(i, s_roots.Count)), go);
        }
        internal static void ScriptableCreated(ScriptableObject so) { s_scriptables.Add(so); }

        /// <summary>Every GameObject in hierarchy order (depth first, roots in creation order).</summary>
        public static IEnumerable<GameObject> AllObjects() {
            foreach (var r in s_roots.ToList()) foreach (var g in Subtree(r)) yield return g;
        }
        public static IEnumerable<GameObject> Subtree(GameObject go) {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        internal static IEnumerable<Object> FindObjectsOfType(Type type) {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return s_scriptables.Where(s => !s.destroyed && type.IsInstanceOfType(s)).Cast<Object>().ToList();
            if (type == typeof(GameObject)) return AllObjects().Where(g => g.activeInHierarchy).Cast<Object>().ToList();
            return AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
        }

        // ---- messages -------------------------------------------------------------------------
        internal static MethodInfo FindMethod(Type type, string name) {
            Dictionary<string, MethodInfo> table;
            if (!s_methods.TryGetValue(type, out table)) s_methods[type] = table = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (!table.TryGetValue(name, out m)) {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                table[name] = m;
            }
            return m;
        }

        /// <summary>Calls a message on a component, if its script has it; an exception is logged, as the engine does.</summary>
        internal static object Send(Component c, string message) {
            var m = FindMethod(c.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }
        /// <summary>
        /// Only methods without parameters are found. A message that no component has is dropped
        /// silently. Unity's SendMessage instead logs an error by default for a message with no
        /// receiver, and does not send messages to an inactive object.
        /// </summary>
        internal static void SendMessage(GameObject go, string message) {
            foreach (var c in go.components.ToList()) if (c is MonoBehaviour && c.awoken && !c.destroyed) Send(c, message);
        }

        static readonly Dictionary<Type, int> s_orders = new Dictionary<Type, int>();
        static int ExecutionOrder(Component c) {
            int order;
            if (!s_orders.TryGetValue(c.GetType(), out order)) {
                // Only the DefaultExecutionOrder attribute sets the order, and types without it
                // get 0. Unity also takes orders from the project's Script Execution Order
                // settings.
                var a = (DefaultExecutionOrder)Attribute.GetCustomAttribute(c.GetType(), typeof(DefaultExecutionOrder), true);
                s_orders[c.GetType()] = order = a == null ? 0 : a.order;
            }
            return order;
        }

        static void Wake(Component c) {
            if (!c.awoken) {
                c.awoken = true;
                if (c is MonoBehaviour || c is EventSystems.UIBehaviour) Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enabledState && c.gameObject.activeInHierarchy && !c.destroyed) {
                c.enabledState = true;
                Send(c, "OnEnable");
            }
        }
        static void Sleep(Component c, bool stopCoroutines) {
            if (c.enabledState) {
                c.enabledState = false;
                Send(c, "OnDisable");
            }
            if (stopCoroutines && c is MonoBehaviour mb) StopAllCoroutines(mb);
        }

        internal static void ComponentAdded(Component c) {
            s_components.Add(c);
            if (s_suspended > 0) return;
            if (s_pending != null) { s_pending.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool before) {
            if (s_suspended > 0) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            var objects = Subtree(go).Where(g => g.activeInHierarchy == after).ToList();
            foreach (var g in objects)
                foreach (var c in g.components.ToList()) {
                    if (!after) Sleep(c, true);
                    else if (s_pending != null && !c.awoken) { if (!s_pending.Contains(c)) s_pending.Add(c); }
                    else Wake(c);
                }
        }

        internal static void EnabledChanged(Behaviour b) {
            if (!b.awoken || b.destroyed) return;
            if (b.enabled) Wake(b); else Sleep(b, false);
        }

        // ---- the frame --------------------------------------------------------------------------
        /// <summary>Runs one frame: Start where due, Update, coroutines, Invoke, LateUpdate, then the frame's Destroy calls.</summary>
        public static void Frame() {
            // Unlike Unity's player loop, a frame here has no FixedUpdate, physics or rendering
            // step.
            Time.Advance(FrameStep);
            var live = StartPending();
            foreach (var c in live)
                if (c.started && c.enabledState && !c.destroyed && c is MonoBehaviour) Send(c, "Update");
            // Animations advance before coroutines run. Unity's order puts its internal animation
            // update after yield-null and WaitForSeconds coroutines, just before LateUpdate.
            foreach (var c in live)
                if (c is Animation a && c.enabledState && !c.destroyed) a.Tick(Time.deltaTime);
            RunCoroutines();
            RunInvokes();
            foreach (var c in live)
                if (c.started && c.enabledState && !c.destroyed && c is MonoBehaviour) Send(c, "LateUpdate");
            Input.EndFrame();
            RunDestroys();
        }

        /// <summary>Calls Start on the behaviours that have not started, as Unity does before their first Update
        /// or input event; returns the live behaviours in execution order.</summary>
        public static List<Component> StartPending() {
            var live = s_components.Where(c => c is Behaviour && !c.destroyed).OrderBy(ExecutionOrder).ToList();
            foreach (var c in live)
                if (!c.started && c.enabledState && !c.destroyed) { c.started = true; Send(c, "Start"); }
            return live;
        }

        /// <summary>Runs frames for the given seconds of game time, with a real pause after each frame if asked.</summary>
        public static void Run(float seconds, int pauseMilliseconds = 0) {
            RunUntil(() => false, (int)Math.Ceiling(seconds / FrameStep - 1e-4), pauseMilliseconds);
        }

        /// <summary>Runs frames until the condition holds, with a real pause after each frame if asked;
        /// false if it did not within the given frames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000, int pauseMilliseconds = 0) {
            for (int i = 0; i < maxFrames; i++) {
                if (condition()) return true;
                Frame();
                if (pauseMilliseconds > 0) System.Threading.Thread.Sleep(pauseMilliseconds);
            }
            return condition();
        }

        // ---- coroutines ---------------------------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var co = new Coroutine { owner = owner };
            if (routine == null) { co.finished = true; return co; }
            co.stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co) {
            co.waitingFor = null;
            while (co.stack.Count > 0 && !co.finished) {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.finished = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                var current = top.Current;
                if (current is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; co.waitingFor = w; return; }
                if (current is Coroutine other) { co.waitingFor = other; return; }
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any other yielded value waits until a later frame. A WaitForEndOfFrame, if
                // yielded, would therefore resume in the next frame, whereas Unity resumes it at
                // the end of the same frame.
                co.waitUntil = Time.time; co.waitingFor = Time.frameCount;
                return;
            }
            co.finished = true;
        }

        static void RunCoroutines() {
            foreach (var co in s_coroutines.ToList()) {
                if (co.finished) continue;
                if (co.owner.destroyed) { co.finished = true; continue; }
                if (co.waitingFor is Coroutine other && !other.finished) continue;
                if (co.waitingFor is int frame && frame >= Time.frameCount) continue;
                if (co.waitUntil > Time.time + 1e-5f) continue;
                Step(co);
            }
            s_coroutines.RemoveAll(c => c.finished);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner) {
            foreach (var co in s_coroutines) if (ReferenceEquals(co.owner, owner)) co.finished = true;
        }

        // ---- Invoke -------------------------------------------------------------------------------
        internal static void Invoke(MonoBehaviour target, string method, float time) {
            s_invokes.Add(new Invocation { target = target, method = method, at = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method) {
            s_invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
        }
        static void RunInvokes() {
            foreach (var inv in s_invokes.ToList()) {
                if (inv.at > Time.time + 1e-5f || !s_invokes.Contains(inv)) continue;
                s_invokes.Remove(inv);
                if (!inv.target.destroyed) Send(inv.target, inv.method);
            }
        }

        // ---- Destroy ------------------------------------------------------------------------------
        internal static void Destroy(Object obj, float delay) {
            if (ReferenceEquals(obj, null)) return;
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }
        static void RunDestroys() {
            var due = s_destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList();
            s_destroys.RemoveAll(d => due.Contains(d));
            foreach (var d in due) DestroyNow(d.Key);
        }
        internal static void DestroyNow(Object obj) {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go) {
                foreach (var g in Subtree(go).Reverse().ToList())
                    foreach (var c in g.components.ToList()) DestroyComponent(c);
                foreach (var g in Subtree(go).ToList()) g.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else s_roots.Remove(go);
            } else if (obj is Transform) {
                DestroyNow(((Transform)obj).gameObject);
            } else if (obj is Component c) {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            } else {
                obj.destroyed = true;
                if (obj is ScriptableObject so) s_scriptables.Remove(so);
            }
        }
        static void DestroyComponent(Component c) {
            if (c.destroyed) return;
            Sleep(c, true);
            if (c.awoken && (c is MonoBehaviour || c is EventSystems.UIBehaviour)) Send(c, "OnDestroy");
            CancelInvoke(c as MonoBehaviour, null);
            c.destroyed = true;
            s_components.Remove(c);
        }

        // ---- Instantiate --------------------------------------------------------------------------
        internal static Object Clone(Object original, Transform parent) {
            if (original is GameObject go) return CloneTree(go, parent);
            if (original is Component c) {
                var root = CloneTree(c.gameObject, parent);
                return root.components[c.gameObject.components.IndexOf(c)];
            }
            var copy = original.CloneAsset();
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) s_scriptables.Add(so);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent) {
            var map = new Dictionary<Object, Object>();
            GameObject root;
            s_suspended++;
            try {
                root = CreateCopies(original, map);
                root.name = original.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
            } finally { s_suspended--; }
            if (s_pending != null) { foreach (var g in Subtree(root)) s_pending.AddRange(g.components); return root; }
            foreach (var g in Subtree(root).ToList())
                if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Wake(c);
            return root;
        }

        static GameObject CreateCopies(GameObject original, Dictionary<Object, Object> map) {
            var copy = new GameObject(original.name);
            copy.activeSelfValue = original.activeSelfValue;
            if (original.transform is RectTransform) copy.ReplaceTransform(new RectTransform());
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components) {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.AttachTo(copy);
                copy.components.Add(cc);
                s_components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in original.transform.children) {
                var childCopy = CreateCopies(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static readonly HashSet<string> s_engineFields = new HashSet<string> { "id", "destroyed", "_name", "_gameObject", "awoken", "started", "enabledState", "children", "_parent" };

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
            for (var t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType) {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (engineType ? s_engineFields.Contains(f.Name) : !IsSerialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
                }
            }
        }

        static bool IsSerialized(FieldInfo f) {
            if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool shallowOk) {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (value is Events.UnityEventBase ev) return ev.Copy();
            if (value is Array arr) {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, shallowOk), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map, shallowOk));
                return copy;
            }
            if (value.GetType().IsSerializable && !shallowOk) {
                var copy = Activator.CreateInstance(value.GetType(), true);
                foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, false));
                return copy;
            }
            return value;
        }
    }
}
