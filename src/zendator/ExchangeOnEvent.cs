using MoreMountains.Tools;
using UniRx;
using UnityEngine;

namespace zendator {
    /// <summary>
    /// Swaps this object for one of LampManager's pooled objects until the latest timer runs out
    /// (or, given no timer, for revertTime seconds).
    /// </summary>
    public class ExchangeOnEvent: MonoBehaviour {
        public float revertTime;
        private GameObject exchanged;
        private CountDownTimer current;

        public void UpdateTimer(CountDownTimer t) {
            if(exchanged == null) {
                // Objects already gone (e.g. a picked coin) are not exchanged.
                if(!gameObject.activeSelf)
                    return;
                exchanged = Singleton<LampManager>.Instance.Spwan();
                exchanged.transform.position = transform.position;
                exchanged.SetActive(true);
                gameObject.SetActive(false);
            }
            if(t == null) {
                t = new CountDownTimer(revertTime);
                t.Resume();
            }
            current = t;
            t.timePassed.Subscribe(u => {
                if(current == t)
                    Revert();
            });
        }

        private void Revert() {
            exchanged.SetActive(false);
            exchanged = null;
            gameObject.SetActive(true);
        }
    }
}
