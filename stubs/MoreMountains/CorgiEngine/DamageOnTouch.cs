// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): DamageOnTouch, which damages and knocks back the
// Health/CorgiController objects of the target layers that stay in its trigger.
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class DamageOnTouch : MonoBehaviour {
        public enum KnockbackStyles { NoKnockback, SetForce, AddForce }

        public LayerMask TargetLayerMask = -1;
        public int DamageCaused = 10;
        public KnockbackStyles DamageCausedKnockbackType = KnockbackStyles.SetForce;
        public Vector2 DamageCausedKnockbackForce = new Vector2(10, 2);
        public float InvincibilityDuration = 0.5f;

        protected List<GameObject> _ignoredGameObjects = new List<GameObject>();
        protected Vector2 _velocity;
        protected Vector2 _lastPosition;
        protected CorgiController _colliderCorgiController;
        protected Health _colliderHealth;

        public void IgnoreGameObject(GameObject newIgnoredGameObject) {
            if (!_ignoredGameObjects.Contains(newIgnoredGameObject)) _ignoredGameObjects.Add(newIgnoredGameObject);
        }

        void OnEnable() {
            _lastPosition = transform.position;
            _velocity = Vector2.zero;
        }

        void Update() {
            Vector2 position = transform.position;
            if (Time.deltaTime > 0) _velocity = (position - _lastPosition) / Time.deltaTime;
            _lastPosition = position;
        }

        public virtual void OnTriggerStay2D(Collider2D collider) {
            if (!enabled || _ignoredGameObjects.Contains(collider.gameObject)) return;
            if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask)) return;
            _colliderHealth = collider.GetComponent<Health>();
            if (_colliderHealth != null && _colliderHealth.CurrentHealth > 0) OnCollideWithDamageable(_colliderHealth);
            else OnCollideWithNonDamageable();
        }

        protected void OnCollideWithDamageable(Health health) {
            _colliderCorgiController = health.GetComponent<CorgiController>();
            if (_colliderCorgiController != null && DamageCausedKnockbackType != KnockbackStyles.NoKnockback) {
                Vector2 total = _colliderCorgiController.Speed + _velocity;
                var force = new Vector2(-Mathf.Sign(total.x) * DamageCausedKnockbackForce.x, -Mathf.Sign(total.y) * DamageCausedKnockbackForce.y);
                if (DamageCausedKnockbackType == KnockbackStyles.SetForce) _colliderCorgiController.SetForce(force);
                else _colliderCorgiController.AddForce(force);
            }
            health.Damage(DamageCaused, gameObject, InvincibilityDuration, InvincibilityDuration);
        }

        protected void OnCollideWithNonDamageable() { }
    }
}
