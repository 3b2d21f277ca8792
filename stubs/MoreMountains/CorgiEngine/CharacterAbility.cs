// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): CharacterAbility, the base of the abilities a
// Character runs each frame; Initialization from Start; the ability sound hooks play nothing.
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class CharacterAbility : MonoBehaviour {
        public bool AbilityPermitted = true;

        protected Character _character;
        protected CorgiController _controller;
        protected InputManager _inputManager;
        protected MMStateMachine<CharacterStates.MovementStates> _movement;
        protected MMStateMachine<CharacterStates.CharacterConditions> _condition;

        internal bool Initialized { get; private set; }

        protected virtual void Start() {
            Initialization();
        }

        protected virtual void Initialization() {
            _character = GetComponent<Character>();
            _controller = GetComponent<CorgiController>();
            _inputManager = InputManager.Instance;
            if (_character != null) {
                _movement = _character.MovementState;
                _condition = _character.ConditionState;
            }
            Initialized = true;
        }

        public virtual string HelpBoxText() => "";

        public virtual void EarlyProcessAbility() {
            HandleInput();
        }

        public virtual void ProcessAbility() { }

        protected virtual void HandleInput() { }

        /// <summary>
        /// These hooks are empty here, unlike Corgi Engine, where they play the ability's start,
        /// used and stop sound effects.
        /// </summary>
        protected void PlayAbilityStartSfx() { }
        protected void PlayAbilityUsedSfx() { }
        protected void StopAbilityUsedSfx() { }
        protected void PlayAbilityStopSfx() { }
    }
}
