using MoreMountains.Tools;
using UnityEngine;

namespace zendator {
    /// <summary>
    /// A platform that falls TimeBeforeFall seconds after the player steps on it, then hides and
    /// reports to FallingPlatformManager, which clones it back on the next spawn.
    /// </summary>
    public class FallingPlatformAlways: TriggerBase {
        public int registrationId;
        public float TimeBeforeFall = 0.5f;
        public float FallSpeed = 5f;
        public float FallDuration = 1f;
        private float timer = -1f;

        void Start() {
            Singleton<FallingPlatformManager>.Instance.Register(this);
        }

        public override void TriggerEnter() {
            if(timer < 0f)
                timer = 0f;
        }

        void Update() {
            if(timer < 0f)
                return;
            timer += Time.deltaTime;
            if(timer > TimeBeforeFall)
                transform.position += Vector3.down * FallSpeed * Time.deltaTime;
            if(timer > TimeBeforeFall + FallDuration) {
                timer = -1f;
                gameObject.SetActive(false);
                Singleton<FallingPlatformManager>.Instance.HasFalled(this);
            }
        }
    }
}
