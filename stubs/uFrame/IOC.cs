// Stand-in for uFrame MVVM 1.6 (uFrame.IOC): the dependency container and the Inject attribute.
using System;
using System.Collections.Generic;
using System.Reflection;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;

namespace uFrame.IOC {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class InjectAttribute : Attribute {
        public InjectAttribute() { }
        public InjectAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public interface IUFrameContainer {
        object CreateInstance(Type type, params object[] constructorArgs);
        void RegisterController<TController>(TController controller) where TController : Controller;
        void RegisterViewModel<TViewModel>(TViewModel viewModel, string identifier) where TViewModel : ViewModel;
        void RegisterViewModelManager<TViewModel>(IViewModelManager<TViewModel> manager);
        ViewModel CreateViewModel(Type viewModelType, string identifier);
    }

    public class UFrameContainer : IUFrameContainer {
        readonly List<KeyValuePair<string, object>> instances = new List<KeyValuePair<string, object>>();
        readonly Dictionary<Type, Controller> controllersByViewModel = new Dictionary<Type, Controller>();
        readonly List<Controller> notSetUp = new List<Controller>();

        public void RegisterInstance(object instance, string name) {
            instances.RemoveAll(e => e.Key == name && e.Value.GetType() == instance.GetType());
            instances.Add(new KeyValuePair<string, object>(name, instance));
        }

        public object Resolve(Type type, string name = null) {
            for (int i = instances.Count - 1; i >= 0; i--)
                if (instances[i].Key == name && type.IsInstanceOfType(instances[i].Value)) return instances[i].Value;
            return null;
        }

        public object CreateInstance(Type type, params object[] constructorArgs) {
            var instance = Activator.CreateInstance(type, constructorArgs);
            Inject(instance);
            return instance;
        }

        public void Inject(object target) {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var member in target.GetType().GetMembers(all)) {
                var inject = member.GetCustomAttribute<InjectAttribute>();
                var property = member as PropertyInfo;
                var field = member as FieldInfo;
                if (inject == null || (property == null && field == null) || (property != null && !property.CanWrite)) continue;
                var value = Resolve(property != null ? property.PropertyType : field.FieldType, inject.Name);
                if (value == null) continue;
                if (property != null) property.SetValue(target, value);
                else field.SetValue(target, value);
            }
        }

        public void RegisterViewModelManager<TViewModel>(IViewModelManager<TViewModel> manager) {
            RegisterInstance(manager, typeof(TViewModel).Name.Replace("ViewModel", ""));
        }

        public void RegisterController<TController>(TController controller) where TController : Controller {
            RegisterInstance(controller, null);
            controllersByViewModel[controller.CreateEmpty().GetType()] = controller;
            notSetUp.Add(controller);
        }

        public void RegisterViewModel<TViewModel>(TViewModel viewModel, string identifier) where TViewModel : ViewModel {
            RegisterInstance(viewModel, identifier);
        }

        public ViewModel CreateViewModel(Type viewModelType, string identifier) {
            Controller controller;
            if (controllersByViewModel.TryGetValue(viewModelType, out controller)) return controller.Create(identifier);
            return (ViewModel)Activator.CreateInstance(viewModelType, new object[] { null });
        }

        // After a loader's Load: controllers get the instances registered after them, then Setup.
        public void SetupControllers() {
            foreach (var controller in notSetUp.ToArray()) {
                Inject(controller);
                controller.Setup();
            }
            notSetUp.Clear();
        }
    }
}
