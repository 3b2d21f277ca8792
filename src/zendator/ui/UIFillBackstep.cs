using MoreMountains.Tools;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace zendator.ui {
    /// <summary>
    /// The backstep bar: empty after a backstep, it fills as the player runs back to forwardX.
    /// </summary>
    public class UIFillBackstep: Singleton<UIFillBackstep> {
        public Slider fill;
        public Subject<float> xPositionUpdates = new Subject<float>();
        public bool isOnCooldown;
        private float forwardX;
        private float farthest;

        void Start() {
            xPositionUpdates.Subscribe(x => {
                farthest = Mathf.Max(farthest, forwardX - x);
                if(fill != null)
                    fill.value = farthest > 0f ? Mathf.Clamp01(1f - (forwardX - x) / farthest) : 1f;
            }).AddTo(gameObject);
        }

        public void SetForwardX(float x) {
            forwardX = x;
            farthest = 0f;
        }
    }
}
