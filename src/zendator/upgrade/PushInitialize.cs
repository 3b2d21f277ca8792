using UniRx;
using UnityEngine;

namespace zendator.upgrade {
    /// <summary>
    /// Upgrade code that sets the push weapon's max charges; a later subscriber gets the latest
    /// value at once.
    /// </summary>
    public class PushInitialize: MonoBehaviour {
        private static BehaviorSubject<int> latest = new BehaviorSubject<int>(0);
        public static IObservable<int> pushMaxCharges = latest.Where(m => m > 0);

        public int maxCharges = 3;

        void Start() {
            latest.OnNext(maxCharges);
        }
    }
}
