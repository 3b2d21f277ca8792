/*
 * Static flag that is true from this component's Awake until it is disabled, readable from any
 * code.
 */
using UnityEngine;

namespace zendator {
    public class DisableDroneManager: MonoBehaviour {
        public static bool _disabled = false;
        // Use this for initialization
        void Awake() {
            _disabled = true;
        }

        void OnDisable() {
            _disabled = false;
        }


    }
}
