// Stand-in for UniRx (Reactive Extensions for Unity): Subject and BehaviorSubject.
using System;
using System.Collections.Generic;

namespace UniRx {
    public class Subject<T> : ISubject<T> {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        protected bool completed;

        public virtual void OnNext(T value) {
            if (completed) return;
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public void OnCompleted() {
            if (completed) return;
            completed = true;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all) o.OnCompleted();
        }

        public virtual IDisposable Subscribe(IObserver<T> observer) {
            if (completed) {
                observer.OnCompleted();
                return new ActionDisposable(null);
            }
            observers.Add(observer);
            return new ActionDisposable(() => observers.Remove(observer));
        }
    }

    /// <summary>
    /// This stub has no Value property, unlike UniRx's BehaviorSubject, which exposes the latest
    /// value it holds.
    /// </summary>
    public sealed class BehaviorSubject<T> : Subject<T> {
        T value;

        public BehaviorSubject(T defaultValue) { value = defaultValue; }

        public override void OnNext(T value) {
            if (completed) return;
            this.value = value;
            base.OnNext(value);
        }

        public override IDisposable Subscribe(IObserver<T> observer) {
            var d = base.Subscribe(observer);
            if (!completed) observer.OnNext(value);
            return d;
        }
    }
}
