using UnityEngine;

namespace zendator.boss {
    /// <summary>
    /// The boss that closes in on the player; paused while the HUD isn't shown.
    /// </summary>
    public class BossEncroach: MonoBehaviour {
        public bool IsEnabled {
            get { return enabled; }
            set { enabled = value; }
        }
    }
}
