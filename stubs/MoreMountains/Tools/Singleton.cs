// Stand-in for MoreMountains Tools (MoreMountains.Tools): Singleton<T> and PersistentSingleton<T>.
using UnityEngine;

namespace MoreMountains.Tools {
    public class Singleton<T> : MonoBehaviour where T : Component {
        protected static T _instance;

        /// <summary>
        /// No Awake registers the instance here, unlike MoreMountains' Singleton, so Instance
        /// searches the scene on first access.
        /// </summary>
        public static T Instance {
            get {
                if (_instance == null) {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null) _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }

    public class PersistentSingleton<T> : Singleton<T> where T : Component {
        protected virtual void Awake() {
            if (_instance == null || _instance == this) {
                _instance = this as T;
                DontDestroyOnLoad(gameObject);
            } else {
                Destroy(gameObject);
            }
        }
    }
}
