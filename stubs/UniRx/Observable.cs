// Stand-in for UniRx (Reactive Extensions for Unity): frame-based streams, Where, FromCoroutine,
// ObserveEveryValueChanged and Button.OnClickAsObservable, run on the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx {
    public static class Observable {
        public static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update) {
            return new AnonymousObservable<long>(observer => {
                int frames = 0;
                long count = 0;
                return FrameRunner.Every(() => {
                    if (++frames % intervalFrameCount == 0) observer.OnNext(count++);
                    return true;
                });
            });
        }

        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine) {
            return new AnonymousObservable<Unit>(observer => {
                var done = false;
                FrameRunner.Instance.StartCoroutine(Run(coroutine(), observer, () => done));
                return new ActionDisposable(() => done = true);
            });
        }

        static IEnumerator Run(IEnumerator inner, IObserver<Unit> observer, Func<bool> cancelled) {
            while (!cancelled() && inner.MoveNext()) yield return inner.Current;
            if (cancelled()) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) {
            return new AnonymousObservable<T>(observer =>
                source.Subscribe(new WhereObserver<T>(observer, predicate)));
        }

        sealed class WhereObserver<T> : IObserver<T> {
            readonly IObserver<T> target;
            readonly Func<T, bool> predicate;
            public WhereObserver(IObserver<T> target, Func<T, bool> predicate) { this.target = target; this.predicate = predicate; }
            public void OnNext(T value) { if (predicate(value)) target.OnNext(value); }
            public void OnCompleted() { target.OnCompleted(); }
        }
    }

    public static class ObserveExtensions {
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source,
            Func<TSource, TProperty> propertySelector) where TSource : class {
            return new AnonymousObservable<TProperty>(observer => {
                var unityObject = source as UnityEngine.Object;
                var last = propertySelector(source);
                observer.OnNext(last);
                return FrameRunner.Every(() => {
                    if (unityObject != null ? unityObject == null : source == null) {
                        observer.OnCompleted();
                        return false;
                    }
                    var current = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(current, last)) {
                        last = current;
                        observer.OnNext(current);
                    }
                    return true;
                });
            });
        }
    }

    public static class UnityUIComponentExtensions {
        public static IObservable<Unit> OnClickAsObservable(this Button button) {
            return new AnonymousObservable<Unit>(observer => {
                UnityAction onClick = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(onClick);
                return new ActionDisposable(() => button.onClick.RemoveListener(onClick));
            });
        }
    }

    /// <summary>Hidden object whose Update runs the frame-based streams; made again after the scene is wiped.</summary>
    sealed class FrameRunner : MonoBehaviour {
        static FrameRunner instance;
        readonly List<Func<bool>> ticks = new List<Func<bool>>();

        internal static FrameRunner Instance {
            get {
                if (instance == null) {
                    var go = new GameObject("UniRx FrameRunner");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<FrameRunner>();
                }
                return instance;
            }
        }

        internal static IDisposable Every(Func<bool> tick) {
            var list = Instance.ticks;
            list.Add(tick);
            return new ActionDisposable(() => list.Remove(tick));
        }

        void Update() {
            foreach (var tick in ticks.ToArray())
                if (ticks.Contains(tick) && !tick()) ticks.Remove(tick);
        }
    }
}
