// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement): scene loading over the
// scenes the host registers by name, Application and SystemInfo.
using System;
using System.IO;

namespace UnityEngine.SceneManagement {
    public enum LoadSceneMode { Single, Additive }

    public struct Scene {
        public string name { get; internal set; }
    }

    public static class SceneManager {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) {
            Action load = () => Engine.LoadScene(sceneName, mode == LoadSceneMode.Single);
            if (Engine.inStep) Engine.sceneQueue.Add(load); else load();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
            var op = new AsyncOperation { activate = () => Engine.LoadScene(sceneName, mode == LoadSceneMode.Single) };
            Engine.asyncOps.Add(op);
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(Scene scene) => Engine.UnloadScene(scene.name);

        public static AsyncOperation UnloadSceneAsync(Scene scene) {
            // Unloads at once and returns an already finished operation, where Unity's operation
            // completes over later frames.
            return Engine.UnloadScene(scene.name) ? new AsyncOperation { isDone = true, progress = 1 } : null;
        }
    }
}

namespace UnityEngine {
    public static class Application {
        public static string persistentDataPath => Host.PersistentDataPath;
    }

    public static class SystemInfo {
        /// <summary>
        /// Returns a random id kept in a file under the data path, not one derived from the device
        /// as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier {
            get {
                var file = Path.Combine(Host.PersistentDataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file);
            }
        }
    }
}
