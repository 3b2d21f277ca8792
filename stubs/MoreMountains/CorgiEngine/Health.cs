// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): Health (damage with invincibility, death at zero,
// revive). A dying player character goes Dead and raises the PlayerDeath event (the LevelManager respawns it);
// any other object is deactivated through DestroyObject.
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class Health : MonoBehaviour {
        public int InitialHealth = 10;

        public int CurrentHealth { get; protected set; }

        protected CorgiController _controller;
        protected Character _character;
        protected float _invincibleUntil;

        void Start() {
            Initialization();
        }

        protected virtual void Initialization() {
            _controller = GetComponent<CorgiController>();
            _character = GetComponent<Character>();
            CurrentHealth = InitialHealth;
            _invincibleUntil = 0;
        }

        public virtual void Damage(int damage, GameObject instigator, float flickerDuration, float invincibilityDuration) {
            // The flickerDuration argument is ignored in this stub, so nothing flickers, whereas
            // Corgi Engine's Health flickers the character's sprite for that long when it takes
            // damage.
            if (!enabled || CurrentHealth <= 0 || Time.time < _invincibleUntil) return;
            CurrentHealth = Mathf.Max(0, CurrentHealth - damage);
            if (CurrentHealth <= 0) {
                Kill();
                return;
            }
            if (invincibilityDuration > 0) _invincibleUntil = Time.time + invincibilityDuration;
        }

        public virtual void Kill() {
            CurrentHealth = 0;
            if (_controller != null) _controller.SetForce(Vector2.zero);
            if (_character != null) {
                _character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Dead);
                if (_character.CharacterType == Character.CharacterTypes.Player) {
                    CorgiEngineEvent.Trigger(CorgiEngineEventTypes.PlayerDeath);
                    return;
                }
            }
            DestroyObject();
        }

        public virtual void Revive() {
            CurrentHealth = InitialHealth;
            _invincibleUntil = 0;
            gameObject.SetActive(true);
            var character = GetComponent<Character>();
            if (character != null) character.ConditionState.ChangeState(CharacterStates.CharacterConditions.Normal);
        }

        protected virtual void DestroyObject() {
            gameObject.SetActive(false);
        }
    }
}
