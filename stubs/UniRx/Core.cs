// Stand-in for UniRx (Reactive Extensions for Unity): its own observer/observable interfaces, Unit and Tuple.
using System;

namespace UniRx {
    /// <summary>
    /// Observers here have no OnError, so no stream in these stubs can end with an error, unlike
    /// UniRx, whose observers also receive OnError.
    /// </summary>
    public interface IObserver<T> {
        void OnNext(T value);
        void OnCompleted();
    }

    public interface IObservable<T> {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    public struct Unit {
        public static Unit Default { get { return new Unit(); } }
    }

    public struct Tuple<T1, T2> {
        public Tuple(T1 item1, T2 item2) { Item1 = item1; Item2 = item2; }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
    }

    public enum FrameCountType { Update }

    sealed class AnonymousObserver<T> : IObserver<T> {
        readonly Action<T> onNext;
        public AnonymousObserver(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) { onNext(value); }
        public void OnCompleted() { }
    }

    sealed class AnonymousObservable<T> : IObservable<T> {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer); }
    }

    sealed class ActionDisposable : IDisposable {
        Action action;
        public ActionDisposable(Action action) { this.action = action; }
        public void Dispose() {
            var a = action;
            action = null;
            if (a != null) a();
        }
    }

    public static class ObservableExtensions {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) {
            return source.Subscribe(new AnonymousObserver<T>(onNext));
        }
    }
}

namespace UniRx.Triggers {
    public static class ObservableTriggerExtensions { }
}

namespace UniRx.Diagnostics {
    public static class LogEntryExtensions { }
}
