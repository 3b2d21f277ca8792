// Stand-in for MoreMountains Tools (MoreMountains.Tools): MMInput button states and IMButton.
namespace MoreMountains.Tools {
    public static class MMInput {
        public enum ButtonStates { Off, ButtonDown, ButtonPressed, ButtonUp }

        public class IMButton {
            public MMStateMachine<ButtonStates> State { get; } = new MMStateMachine<ButtonStates>();

            public void TriggerButtonDown() => State.ChangeState(ButtonStates.ButtonDown);
            public void TriggerButtonUp() => State.ChangeState(ButtonStates.ButtonUp);

            internal void Advance() {
                if (State.CurrentState == ButtonStates.ButtonDown) State.ChangeState(ButtonStates.ButtonPressed);
                else if (State.CurrentState == ButtonStates.ButtonUp) State.ChangeState(ButtonStates.Off);
            }
        }
    }
}
