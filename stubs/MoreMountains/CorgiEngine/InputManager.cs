// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): InputManager, fed by the host (SetMovement,
// JumpButton/ShootButton.TriggerButtonDown/Up). A pressed button is ButtonDown for one frame, then ButtonPressed.
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class InputManager : Singleton<InputManager> {
        public Vector2 PrimaryMovement { get; protected set; }
        public MMInput.IMButton JumpButton { get; } = new MMInput.IMButton();
        public MMInput.IMButton ShootButton { get; } = new MMInput.IMButton();

        public void SetMovement(Vector2 movement) => PrimaryMovement = movement;

        void LateUpdate() {
            JumpButton.Advance();
            ShootButton.Advance();
        }
    }
}
