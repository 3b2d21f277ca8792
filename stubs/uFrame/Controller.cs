// Stand-in for uFrame MVVM 1.6 (uFrame.MVVM): controllers that create and initialise view models.
using System;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;

namespace uFrame.MVVM {
    public abstract class Controller {
        public IEventAggregator EventAggregator { get; set; }

        public virtual void Setup() { }
        public virtual void Initialize(ViewModel viewModel) { }
        public abstract ViewModel CreateEmpty();
        public virtual void DisposingViewModel(ViewModel viewModel) { }

        public ViewModel Create(string identifier) {
            var viewModel = CreateEmpty();
            Initialize(viewModel);
            return viewModel;
        }
    }

    public static class MVVMKernelExtensions {
        public static IDisposable DisposeWith(this IDisposable disposable, IDisposableContainer container) {
            container.AddDisposable(disposable);
            return disposable;
        }
    }
}
