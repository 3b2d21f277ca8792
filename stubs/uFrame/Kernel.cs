// Stand-in for uFrame MVVM 1.6 (uFrame.Kernel): the kernel holding the container, and the scene's system loaders.
using System;
using uFrame.IOC;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace uFrame.Kernel {
    public interface IEventAggregator { }

    public interface IDisposableContainer {
        void AddDisposable(IDisposable disposable);
    }

    // Lives on a hidden object kept across scene loads; Host.Reset destroys it, so each test gets a fresh container.
    public class uFrameKernel : MonoBehaviour {
        static uFrameKernel instance;
        readonly UFrameContainer container = new UFrameContainer();

        public static UFrameContainer Container {
            get {
                if (instance == null) {
                    var go = new GameObject("uFrameKernel");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<uFrameKernel>();
                }
                return instance.container;
            }
        }
    }

    // A loader registers its systems in its Awake, so every loader of a scene has loaded before any view starts.
    public class SystemLoader : MonoBehaviour {
        public IUFrameContainer Container { get; private set; }

        protected void Awake() {
            var container = uFrameKernel.Container;
            Container = container;
            Load();
            container.SetupControllers();
        }

        public virtual void Load() { }

        public TViewModel CreateViewModel<TViewModel>(string identifier) where TViewModel : ViewModel {
            return (TViewModel)Container.CreateViewModel(typeof(TViewModel), identifier);
        }
    }
}

namespace uFrame.Kernel.Serialization {
    public interface ISerializerStream {
        bool DeserializeBool(string name);
        float DeserializeFloat(string name);
        string DeserializeString(string name);
        void SerializeBool(string name, bool value);
        void SerializeFloat(string name, float value);
        void SerializeString(string name, string value);
    }
}
