// Stand-in for Unity's engine (UnityEngine): the player loop and the host's controls. Host builds
// scenes, steps frames, delivers trigger, drag and application events; Engine keeps the world and
// calls Unity's messages by name on the runtime class (private ones included, most-derived first).
// SceneManager.LoadScene called from host code loads at once; called during a frame, it loads at
// the start of the next frame (as Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public static class Host {
        static string dataPath;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        public static string PersistentDataPath {
            get {
                if (dataPath == null) {
                    dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        public static void Reset() {
            Engine.loading = 0;
            Engine.pending.Clear();
            foreach (var g in Engine.objects.Where(o => o.transform.parent == null).ToList()) Engine.DestroyNow(g);
            foreach (var g in Engine.objects) {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            Engine.objects.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.destroyQueue.Clear();
            Engine.asyncOps.Clear();
            Engine.sceneQueue.Clear();
            Engine.inStep = false;
            Engine.buildingScene = null;
            Engine.activeScene = "";
            Engine.loaded.Clear();
            Engine.loaded.Add("");
            scenes.Clear();
            resources.Clear();
            Time.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = Time.fixedDeltaTime = 0.02f;
        }

        public static IDisposable Loading() {
            Engine.loading++;
            return new EndLoading();
        }

        sealed class EndLoading : IDisposable {
            bool done;
            public void Dispose() {
                if (done) return;
                done = true;
                if (--Engine.loading > 0) return;
                var list = Engine.pending.ToList();
                Engine.pending.Clear();
                Engine.Created(list);
            }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void AddResource(string name, Object asset) => resources[name] = asset;

        public static void Step(float dt = 0.02f) {
            Engine.inStep = true;
            try { Engine.Frame(dt); } finally { Engine.inStep = false; }
        }

        public static void Run(float seconds, float dt = 0.02f) {
            var end = Time.now + seconds - dt / 2;
            while (Time.now < end) Step(dt);
        }

        public static void TriggerEnter(GameObject receiver, Collider2D other) => Send(receiver, "OnTriggerEnter2D", other);
        public static void TriggerStay(GameObject receiver, Collider2D other) => Send(receiver, "OnTriggerStay2D", other);
        public static void TriggerExit(GameObject receiver, Collider2D other) => Send(receiver, "OnTriggerExit2D", other);

        static void Send(GameObject receiver, string message, object arg) {
            // Only live behaviours, enabled and on an active object, get the trigger message here;
            // Unity also sends trigger messages to disabled MonoBehaviours so they can enable
            // themselves in response.
            foreach (var c in receiver.components.OfType<MonoBehaviour>().ToArray())
                if (c.live) Engine.Message(c, message, new[] { arg });
        }

        /// <summary>
        /// Handlers are looked for only on the components of source and target themselves, unlike
        /// Unity's event system, which also searches the parents of the object under the pointer
        /// for a handler.
        /// </summary>
        public static void Drag(GameObject source, GameObject target) {
            var data = new PointerEventData { pointerDrag = source, position = source.transform.position };
            Each<IBeginDragHandler>(source, h => h.OnBeginDrag(data));
            data.position = target.transform.position;
            Each<IDragHandler>(source, h => h.OnDrag(data));
            Each<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
            Each<IDropHandler>(target, h => h.OnDrop(data));
            Each<IEndDragHandler>(source, h => h.OnEndDrag(data));
        }

        static void Each<T>(GameObject go, Action<T> call) {
            foreach (var c in go.components.OfType<T>().ToArray())
                if (c is Behaviour b && b.isActiveAndEnabled && !b.destroyed) {
                    try { call(c); } catch (Exception ex) { Debug.LogException(ex); }
                }
        }

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void Focus(bool focused) => Broadcast("OnApplicationFocus", focused);

        static void Broadcast(string message, object arg) {
            foreach (var c in Engine.Behaviours().ToArray())
                if (c.live) Engine.Message(c, message, new[] { arg });
        }
    }

    internal static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        internal static readonly List<Action> sceneQueue = new List<Action>();
        internal static int loading;
        internal static bool inStep;
        internal static string buildingScene, activeScene = "";
        internal static readonly HashSet<string> loaded = new HashSet<string> { "" };
        const float Eps = 1e-4f;

        internal sealed class Invocation {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly float rate;
            internal float due;
            internal Invocation(MonoBehaviour owner, string method, float due, float rate) {
                this.owner = owner; this.method = method; this.due = due; this.rate = rate;
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int argc) {
            if (cache.TryGetValue((type, name, argc), out var m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            return cache[(type, name, argc)] = m;
        }

        internal static bool Message(Object target, string name, params object[] args) {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null && args.Length == 1) m = Find(target.GetType(), name, 0);
            if (m == null) return false;
            try {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            } catch (TargetInvocationException ex) {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        // ---- life cycle ----
        internal static void Created(IList<Component> list) {
            if (loading > 0) {
                foreach (var c in list) { c.pending = true; pending.Add(c); }
                return;
            }
            foreach (var c in list) c.pending = false;
            foreach (var c in list) Wake(c);
        }

        static void Wake(Component c) {
            if (c.destroyed || c.pending || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken && c is MonoBehaviour) {
                c.awoken = true;
                Message(c, "Awake");
            }
            Refresh(c as Behaviour);
        }

        internal static void Refresh(Behaviour b) {
            if (!(b is MonoBehaviour) || !b.awoken) return;
            var should = !b.destroyed && !b.pending && b.enabled && b.gameObject.activeInHierarchy;
            if (should == b.live) return;
            b.live = should;
            Message(b, should ? "OnEnable" : "OnDisable");
        }

        internal static void ChangeActivation(GameObject root, Action change) {
            var sub = root.transform.Subtree().Select(t => t.gameObject).ToList();
            var before = sub.Select(g => g.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < sub.Count; i++) {
                var g = sub[i];
                if (g.destroyed || g.activeInHierarchy == before[i]) continue;
                foreach (var c in g.components.ToList()) {
                    if (g.activeInHierarchy) Wake(c);
                    else { Refresh(c as Behaviour); StopCoroutines(c); }
                }
            }
        }

        static void Stop(Component c) {
            invokes.RemoveAll(i => i.owner == c);
            StopCoroutines(c);
        }

        internal static void StopCoroutines(Component c) {
            foreach (var co in coroutines.Where(co => co.owner == c)) co.done = true;
            coroutines.RemoveAll(co => co.owner == c);
        }

        // ---- the frame ----
        internal static void Frame(float dt) {
            Time.deltaTime = dt;   // fixedDeltaTime stays the project setting (0.02), as in Unity
            Time.now += dt;
            Time.frameCount++;
            var loads = sceneQueue.ToList();
            sceneQueue.Clear();
            foreach (var load in loads) load();
            // A queued asynchronous load completes all at once, at the start of the first frame
            // that finds its activation allowed; in Unity the load may take several frames before
            // progress reaches 0.9.
            foreach (var op in asyncOps.ToList()) {
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                asyncOps.Remove(op);
                op.activate();
                op.progress = 1;
                op.isDone = true;
            }
            foreach (var b in Behaviours().ToList())
                if (b.live && !b.started) { b.started = true; Message(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, and Time.deltaTime inside it is still
            // dt; Unity runs it zero or more times per frame to keep pace with fixedDeltaTime, and
            // reports fixedDeltaTime as deltaTime inside it.
            Each("FixedUpdate");
            foreach (var inv in invokes.ToList()) {
                if (!invokes.Contains(inv) || inv.due > Time.time + Eps) continue;
                if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                if (!Message(inv.owner, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            Each("Update");
            foreach (var co in coroutines.ToList())
                if (!co.done && co.frame != Time.frameCount && Ready(co)) Advance(co);
            Each("LateUpdate");
            foreach (var d in destroyQueue.ToList())
                if (d.due <= Time.time + Eps) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }

        static void Each(string message) {
            foreach (var b in Behaviours().ToList())
                if (b.live && b.started) Message(b, message);
        }

        static bool Ready(Coroutine co) {
            switch (co.wait) {
                case WaitForSeconds _: return Time.time + Eps >= co.resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine inner: return inner.done;
                // Any other yield value resumes the coroutine on the next frame after Update,
                // whatever its type; Unity resumes a WaitForEndOfFrame later in the same frame,
                // after rendering.
                default: return true;
            }
        }

        internal static void Advance(Coroutine co) {
            co.frame = Time.frameCount;
            while (!co.done) {
                if (co.stack.Count == 0) { co.done = true; break; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                var cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = cur;
                if (cur is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(co);
        }

        // ---- destroy ----
        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject g) {
                var sub = g.transform.Subtree().Select(t => t.gameObject).ToList();
                var comps = sub.SelectMany(x => x.components).ToList();
                foreach (var c in comps) { c.pending = false; if (c is Behaviour b && b.live) { b.live = false; Message(b, "OnDisable"); } }
                foreach (var c in comps) if (c.awoken) Message(c, "OnDestroy");
                g.transform.Detach();
                foreach (var x in sub) { x.destroyed = true; objects.Remove(x); }
                foreach (var c in comps) { c.destroyed = true; Stop(c); }
            } else if (obj is Component c) {
                // Destroying a Transform silently does nothing here; Unity refuses it and logs an
                // error.
                if (c is Transform) return;
                if (c is Behaviour b && b.live) { b.live = false; Message(b, "OnDisable"); }
                if (c.awoken) Message(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Stop(c);
            } else obj.destroyed = true;
        }

        // ---- scenes ----
        internal static void LoadScene(string name, bool single) {
            if (!Host.scenes.TryGetValue(name, out var build)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with the host.");
                return;
            }
            if (single) {
                foreach (var g in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) DestroyNow(g);
                activeScene = name;
                loaded.Clear();
            }
            loaded.Add(name);
            var outer = buildingScene;
            buildingScene = name;
            try { using (Host.Loading()) build(); } finally { buildingScene = outer; }
        }

        internal static bool UnloadScene(string name) {
            if (!loaded.Contains(name) || loaded.Count == 1) {
                Debug.LogError("Unloading the last loaded scene " + name + " is not supported.");
                return false;
            }
            loaded.Remove(name);
            foreach (var g in objects.Where(o => o.transform.parent == null && !o.dontDestroy && o.scene == name).ToList()) DestroyNow(g);
            return true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = (original as GameObject) ?? (original as Component)?.gameObject;
            if (root == null) {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component src, Component copy)>();
            var clone = CloneTree(root, map, pairs);
            foreach (var (src, copy) in pairs) CopyFields(src, copy, map, 0);
            clone.name = root.name + "(Clone)";
            var t = clone.transform;
            if (parent != null) {
                t.SetParent(parent, false);
            } else {
                t.position = root.transform.position;
                t.rotation = root.transform.rotation;
            }
            Created(pairs.Select(p => p.copy).ToList());
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs) {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            if (src.transform is RectTransform) g.AddComponent<RectTransform>();
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components) {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.pending = true;
                g.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children.ToList()) {
                var cg = CloneTree(child.gameObject, map, pairs);
                cg.transform.SetParent(g.transform, false);
            }
            return g;
        }

        static bool Serialisable(Type t) {
            // Delegate fields count as serialisable here and are copied into clones by reference;
            // Unity's serialiser does not serialise delegates, so a clone keeps the value its own
            // field initialiser gives.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serialisable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(flags)) {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!Serialisable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth) {
            // A null field of a [Serializable] class type stays null in the clone here; Unity's
            // serialiser does not keep such fields null and gives the copy a new instance.
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (depth > 10) return null;
            if (v is Array a) {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list) {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            var type = v.GetType();
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
