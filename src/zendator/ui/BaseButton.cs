using UnityEngine.UI;

namespace zendator.ui {
    /// <summary>
    /// dalritec's button base under the platformer's names: Start wires the Button's click to
    /// ButtonPress.
    /// </summary>
    public class BaseButton : dalritec.ButtonConnectBase {
        protected Button btn { get { return GetComponent<Button>(); } }

        public override void ButtonHit() {
            ButtonPress();
        }

        public virtual void ButtonPress() {
        }
    }
}
