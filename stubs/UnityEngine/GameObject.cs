// Stand-in for Unity's engine (UnityEngine): GameObject, Component, Behaviour and MonoBehaviour
// (Invoke timers, coroutines, SendMessage). Messages are found by name by the engine (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy;
        internal string scene;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject(string name) {
            this.name = name;
            scene = Engine.buildingScene ?? Engine.activeScene;
            Engine.objects.Add(this);
            Attach(transform = new Transform());
        }

        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            if (active != value) Engine.ChangeActivation(this, () => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            if (type == typeof(Transform)) return transform;
            if (typeof(RectTransform).IsAssignableFrom(type) || typeof(UIBehaviour).IsAssignableFrom(type)) UseRectTransform();
            if (type == typeof(RectTransform)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.Created(new[] { c });
            return c;
        }

        void UseRectTransform() {
            if (transform is RectTransform) return;
            var rt = new RectTransform();
            rt.CopyFrom(transform);
            components[components.IndexOf(transform)] = rt;
            rt.gameObject = this;
            transform.destroyed = true;
            transform = rt;
        }

        IEnumerable<Component> Live => components.Where(c => !c.destroyed);

        internal Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => Live.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            transform.Subtree().Select(t => t.gameObject).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        internal void SendMessage(string methodName, object value, SendMessageOptions options) {
            bool found = false;
            // Only live behaviours, enabled and on an active object, receive the message here;
            // Unity also calls the method on disabled scripts of an active object.
            foreach (var c in Live.OfType<MonoBehaviour>().ToArray())
                if (c.live) found |= Engine.Message(c, methodName, value == null ? new object[0] : new[] { value });
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Only an exact name match is found here; Unity's Find also accepts a path such as
        /// "Parent/Child" and searches the hierarchy by it.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Any string works as a tag here, and a tag nothing uses gives an empty array; Unity
        /// throws an exception for a tag that is not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object {
        internal bool awoken, started, pending, live;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component {
        [SerializeField] bool m_Enabled = true;
        public bool enabled {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Refresh(this); }
        }
        /// <summary>
        /// This is internal here; Unity exposes isActiveAndEnabled as a public property.
        /// </summary>
        internal bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int frame = -1;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction {
        internal Action activate;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
