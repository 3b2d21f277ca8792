using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

namespace zendator.ui {
    /// <summary>
    /// The weapon cooldown circle (a radial slider): after a shot it fills from 0 to 1 over the
    /// cooldown.
    /// </summary>
    public class UICircleShoot: Singleton<UICircleShoot> {
        public Slider circle;
        private float cooldown;
        private float elapsed;

        public void Shoot(float cooldownSeconds) {
            cooldown = cooldownSeconds;
            elapsed = 0f;
        }

        void Update() {
            elapsed += Time.deltaTime;
            if(circle != null)
                circle.value = cooldown > 0f ? Mathf.Clamp01(elapsed / cooldown) : 1f;
        }
    }
}
