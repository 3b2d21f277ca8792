using UnityEngine;
using UnityEngine.Events;

namespace zendator {
    /// <summary>
    /// On a push target: its own reaction to the push shot, used instead of the knockback.
    /// </summary>
    public class ExtraPushEffect: MonoBehaviour {
        public UnityEvent onPush = new UnityEvent();

        public void Trigger() {
            onPush.Invoke();
        }
    }
}
