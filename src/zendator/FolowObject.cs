using UnityEngine;

namespace zendator {
    /// <summary>
    /// A SmoothFolow whose target is handed over by the spawner (SpawnOnEnable).
    /// </summary>
    public class FolowObject: SmoothFolow {
        public Transform _toFollow {
            set { targetPosition = value; }
        }
    }
}
