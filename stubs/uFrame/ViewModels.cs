// Stand-in for uFrame MVVM 1.6 (uFrame.MVVM.ViewModels): view models, observable properties, command signals.
using System;
using System.Collections;
using System.Collections.Generic;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;

namespace uFrame.MVVM.ViewModels {
    public interface IObservableProperty {
        IDisposable SubscribeChanged(Action changed);
    }

    public interface ISignal { }

    public abstract class ViewModel : IDisposableContainer, IDisposable {
        readonly List<IDisposable> disposables = new List<IDisposable>();

        protected ViewModel(IEventAggregator aggregator) {
            Bind();
        }

        public virtual void Bind() { }
        public virtual void Read(ISerializerStream stream) { }
        public virtual void Write(ISerializerStream stream) { }
        protected virtual void FillCommands(List<ViewModelCommandInfo> list) { }
        protected virtual void FillProperties(List<ViewModelPropertyInfo> list) { }

        public void AddDisposable(IDisposable disposable) { disposables.Add(disposable); }

        public virtual void Dispose() {
            foreach (var d in disposables.ToArray()) d.Dispose();
            disposables.Clear();
        }
    }

    sealed class Unsubscriber : IDisposable {
        Action dispose;
        public Unsubscriber(Action dispose) { this.dispose = dispose; }
        public void Dispose() {
            if (dispose != null) dispose();
            dispose = null;
        }
    }

    public class P<T> : IObservableProperty {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        T value;

        /// <summary>
        /// Owner and name are dropped here; uFrame's P&lt;T&gt; keeps them as Owner and
        /// PropertyName.
        /// </summary>
        public P(ViewModel owner, string propertyName) { }

        // Every assignment notifies, as uFrame's properties do; bindings filter unchanged values themselves.
        public T Value {
            get { return value; }
            set {
                this.value = value;
                foreach (var l in listeners.ToArray()) l(value);
            }
        }

        public IDisposable Subscribe(Action<T> onValue) {
            listeners.Add(onValue);
            return new Unsubscriber(() => listeners.Remove(onValue));
        }

        public IDisposable SubscribeChanged(Action changed) {
            return Subscribe(_ => changed());
        }

        public IDisposable ToComputed(Func<T> action, params IObservableProperty[] properties) {
            Value = action();
            var subs = new List<IDisposable>();
            foreach (var p in properties) subs.Add(p.SubscribeChanged(() => Value = action()));
            return new Unsubscriber(() => subs.ForEach(s => s.Dispose()));
        }
    }

    public class ViewModelCommand {
        public ViewModel Sender { get; set; }
    }

    public class Signal<TClass> : UniRx.IObservable<TClass>, ISignal where TClass : ViewModelCommand {
        readonly List<UniRx.IObserver<TClass>> observers = new List<UniRx.IObserver<TClass>>();

        public Signal(ViewModel viewModel) { ViewModel = viewModel; }

        public ViewModel ViewModel { get; private set; }
        public Action<TClass> Action { get; set; }

        public void OnNext(TClass value) {
            value.Sender = ViewModel;
            if (Action != null) Action(value);
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public IDisposable Subscribe(UniRx.IObserver<TClass> observer) {
            observers.Add(observer);
            return new Unsubscriber(() => observers.Remove(observer));
        }
    }

    public class ViewModelCommandInfo {
        /// <summary>
        /// Both arguments are dropped, whereas uFrame's ViewModelCommandInfo exposes the command
        /// name and its signal.
        /// </summary>
        public ViewModelCommandInfo(string name, ISignal signal) { }

        public Type ParameterType { get; set; }
    }

    public class ViewModelPropertyInfo {
        public ViewModelPropertyInfo(IObservableProperty property, bool isElementProperty, bool isCollectionProperty, bool isEnum, bool isComputed = false) { }
    }

    public interface IViewModelManager : IEnumerable<ViewModel> {
        void Add(ViewModel viewModel);
        void Remove(ViewModel viewModel);
    }

    public interface IViewModelManager<T> : IViewModelManager { }

    public class ViewModelManager<T> : IViewModelManager<T> {
        readonly List<ViewModel> viewModels = new List<ViewModel>();

        public void Add(ViewModel viewModel) {
            if (!viewModels.Contains(viewModel)) viewModels.Add(viewModel);
        }

        public void Remove(ViewModel viewModel) { viewModels.Remove(viewModel); }
        public IEnumerator<ViewModel> GetEnumerator() { return viewModels.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
