// Stand-in for DOTween (DG.Tweening): tweens that move a value from its start to its end, linearly,
// over their duration as the engine's frames pass (Time.deltaTime), then stop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening {
    public abstract class Tween {
        internal object target;
        internal float duration;
        float elapsed;
        bool started;

        protected abstract void Begin();
        protected abstract void Apply(float t);

        /// <summary>Advances by dt; returns false once the tween has reached its end.</summary>
        internal bool Advance(float dt) {
            if (target is UnityEngine.Object o && o == null) return false;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            // The progress t is plain elapsed/duration, so values move evenly; DOTween by default
            // eases tweens with OutQuad, which slows them near the end.
            float t = duration <= 0f ? 1f : Mathf.Min(elapsed / duration, 1f);
            Apply(t);
            return t < 1f;
        }

        internal void Complete() {
            if (!started) { started = true; Begin(); }
            elapsed = duration;
            Apply(1f);
        }
    }

    public abstract class Tweener : Tween { }

    sealed class TweenerCore<T> : Tweener {
        readonly Core.DOGetter<T> getter;
        readonly Core.DOSetter<T> setter;
        readonly T end;
        readonly Func<T, T, float, T> lerp;
        T start;

        internal TweenerCore(object target, Core.DOGetter<T> getter, Core.DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp) {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            TweenRunner.Add(this);
        }

        protected override void Begin() { start = getter(); }
        protected override void Apply(float t) { setter(t >= 1f ? end : lerp(start, end, t)); }
    }

    public sealed class Sequence : Tween {
        /// <summary>
        /// Begin and Apply do nothing and nothing can be added to it, so a Sequence animates
        /// nothing here, unlike DOTween, whose sequences play the tweens appended to them.
        /// </summary>
        protected override void Begin() { }
        protected override void Apply(float t) { }
    }

    /// <summary>Hidden object whose Update advances every running tween; made again after the scene is wiped.</summary>
    sealed class TweenRunner : MonoBehaviour {
        static TweenRunner instance;
        internal readonly List<Tween> tweens = new List<Tween>();

        internal static TweenRunner Instance {
            get {
                if (instance == null) {
                    var go = new GameObject("DOTween Runner");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<TweenRunner>();
                }
                return instance;
            }
        }

        internal static void Add(Tween t) {
            if (!Instance.tweens.Contains(t)) Instance.tweens.Add(t);
        }

        void Update() {
            foreach (var t in tweens.ToArray())
                if (tweens.Contains(t) && !t.Advance(Time.deltaTime)) tweens.Remove(t);
        }
    }
}
