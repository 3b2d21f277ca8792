/*
 * Marks its GameObject to survive scene loads; the focus and pause callbacks do nothing.
 */
using UnityEngine;

namespace zendator {
    public class CloseAndExitManager: MonoBehaviour {
        // Use this for initialization

        void Awake() {
            DontDestroyOnLoad(this.gameObject);
        }

        void OnApplicationFocus(bool hasFocus) {

        }

        private void OnApplicationPause(bool pauseStatus) {
        }
    }
}
