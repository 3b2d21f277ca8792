// Stand-in for uFrame MVVM 1.6 (uFrame.MVVM.Views, .Bindings, .Attributes): views bound to a view model.
using System;
using uFrame.Kernel;
using uFrame.MVVM.StateMachines;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;

namespace uFrame.MVVM.Views {
    public abstract class ViewBase : MonoBehaviour, uFrame.MVVM.Bindings.IBindable {
        public virtual string DefaultIdentifier { get { return null; } }
        public abstract Type ViewModelType { get; }
        public ViewModel ViewModelObject { get; private set; }
        public bool IsBound { get; private set; }

        // Takes the view model registered under DefaultIdentifier, or has its controller make one.
        protected void Start() {
            var container = uFrameKernel.Container;
            var viewModel = container.Resolve(ViewModelType, DefaultIdentifier) as ViewModel;
            if (viewModel == null) {
                viewModel = container.CreateViewModel(ViewModelType, DefaultIdentifier);
                container.RegisterInstance(viewModel, DefaultIdentifier);
            }
            ViewModelObject = viewModel;
            InitializeViewModel(viewModel);
            Bind();
            IsBound = true;
        }

        protected virtual void InitializeViewModel(ViewModel model) { }
        public virtual void Bind() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual void Update() { }
    }
}

namespace uFrame.MVVM.Bindings {
    public interface IBindable { }

    public static class ViewBindings {
        public static IDisposable BindStateProperty(this IBindable bindable, StateMachine property, Action<State> changed, bool onlyWhenChanged = true) {
            // Only states entered after binding reach the handler: CharControlVN.Bind fills its idle queue after base.Bind.
            var last = property.Value;
            return property.Subscribe(state => {
                var previous = last;
                last = state;
                if (!onlyWhenChanged || state != previous) changed(state);
            });
        }

        public static IDisposable BindCommandExecuted<TCommandType>(this ViewBase bindable, Signal<TCommandType> sourceCommand, Action<TCommandType> onExecuted) where TCommandType : ViewModelCommand, new() {
            return sourceCommand.Subscribe(onExecuted);
        }
    }
}

namespace uFrame.MVVM.Attributes {
    public class UFGroup : Attribute {
        public UFGroup(string name) { }
    }

    public class UFToggleGroup : Attribute {
        public UFToggleGroup(string name) { }
    }
}
