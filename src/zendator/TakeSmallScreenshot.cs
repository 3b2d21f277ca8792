using UnityEngine;

namespace zendator {
    /// <summary>
    /// Takes the small screenshot for the lose screen. There is no renderer here, so a shot is only
    /// recorded.
    /// </summary>
    public class TakeSmallScreenshot: MonoBehaviour {
        public int shotsTaken;

        public void StartShot() {
            shotsTaken++;
        }
    }
}
