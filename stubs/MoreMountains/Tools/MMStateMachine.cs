// Stand-in for MoreMountains Tools (MoreMountains.Tools): MMStateMachine<T>, a current state with change.
namespace MoreMountains.Tools {
    public class MMStateMachine<T> where T : struct {
        public T CurrentState { get; protected set; }

        public void ChangeState(T newState) => CurrentState = newState;
    }
}
