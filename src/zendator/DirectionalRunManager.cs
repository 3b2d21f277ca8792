/*
 * Drives horizontal movement through the shared InputManager: Forward sets movement to (forwardX,
 * 0) and Stop sets it to zero.
 */
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator {
    public class DirectionalRunManager: Singleton<DirectionalRunManager> {
        public float forwardX = 1f;
        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }
        private void OnEnable() {
            print("Page Sart");
        }

        void OnDisable() {
            print("Page Exit");
        }

        public void Forward() {
            Singleton<InputManager>.Instance.SetMovement(new Vector2(forwardX, 0));
        }

        public void Stop() {
            Singleton<InputManager>.Instance.SetMovement(Vector2.zero);
        }

        public void Flip() {
            // Only reverses the sign used by the next Forward call, so 1 becomes -1; current
            // movement stays as it is until Forward runs again.
            forwardX *= -1;
        }
    }
}
