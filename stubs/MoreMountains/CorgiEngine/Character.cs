// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): Character, its state enums and its frame loop over
// the abilities (EarlyProcessAbility, which handles input, for all, then ProcessAbility for all).
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class CharacterStates {
        public enum MovementStates { Idle, Walking, Jumping, WallClinging, WallJumping, LadderClimbing, Gripping }
        public enum CharacterConditions { Normal, ControlledMovement, Dead }
    }

    public class Character : MonoBehaviour {
        public enum CharacterTypes { AI, Player }

        public CharacterTypes CharacterType = CharacterTypes.AI;
        public MMStateMachine<CharacterStates.MovementStates> MovementState { get; } = new MMStateMachine<CharacterStates.MovementStates>();
        public MMStateMachine<CharacterStates.CharacterConditions> ConditionState { get; } = new MMStateMachine<CharacterStates.CharacterConditions>();
        public bool IsFacingRight { get; protected set; } = true;

        /// <summary>
        /// Only the early and main ability passes run here, unlike Corgi Engine, whose Character
        /// also gives every ability a LateProcessAbility pass each frame.
        /// </summary>
        void Update() {
            var abilities = GetComponents<CharacterAbility>();
            foreach (var a in abilities) if (a.enabled && a.Initialized) a.EarlyProcessAbility();
            foreach (var a in abilities) if (a.enabled && a.Initialized) a.ProcessAbility();
        }

        public void Flip() {
            var s = transform.localScale;
            transform.localScale = new Vector3(-s.x, s.y, s.z);
            IsFacingRight = !IsFacingRight;
        }

        internal void RespawnAt(Vector3 position) {
            gameObject.SetActive(true);
            transform.position = position;
            ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
            MovementState.ChangeState(CharacterStates.MovementStates.Idle);
            var controller = GetComponent<CorgiController>();
            if (controller != null) {
                controller.ResetParameters();
                controller.SetForce(Vector2.zero);
            }
            var health = GetComponent<Health>();
            if (health != null) health.Revive();
        }
    }
}
