// Stand-in for Zenject (dependency injection). No container: SceneContext, placed in a scene, runs
// the scene's installers and then calls every [Inject] method of the scene's MonoBehaviours, each
// parameter filled with the object of that type found in the scene (null when there is none).
using System;
using System.Reflection;
using UnityEngine;

namespace Zenject {
    [AttributeUsage(AttributeTargets.Method)]
    public class InjectAttribute : Attribute { }

    public abstract class MonoInstaller : MonoBehaviour {
        public virtual void InstallBindings() { }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived> { }

    public abstract class Factory<TValue> { }

    public class SceneContext : MonoBehaviour {
        void Awake() {
            foreach (var installer in FindObjectsOfType<MonoInstaller>()) installer.InstallBindings();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var mb in FindObjectsOfType<MonoBehaviour>()) {
                foreach (var m in mb.GetType().GetMethods(all)) {
                    if (!m.IsDefined(typeof(InjectAttribute), true)) continue;
                    var ps = m.GetParameters();
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++) args[i] = FindObjectOfType(ps[i].ParameterType);
                    m.Invoke(mb, args);
                }
            }
        }
    }
}
