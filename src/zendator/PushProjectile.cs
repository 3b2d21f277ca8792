/*
 * A damage-on-touch projectile that pushes each target in its layer mask once per shot and then
 * runs the damage or non-damage response. Targets with ExtraPushEffect only trigger that effect.
 * Corgi controllers get a knockback against their combined speed, and any behavior tree on them is
 * silenced for behaviourSilenceDuration. Other targets with a Rigidbody2D get a timed
 * ProlongedForce. Targets tagged Super Push get three of these and are deactivated 1.5 seconds
 * later.
 */
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator
{
    public class PushProjectile : DamageOnTouch
    {
        public float impactForce = 5;
        public float corgiImpactForce = 5;

        public float impactDuration = 0.5f;
        public float behaviourSilenceDuration = 0.5f;

        GameObject _toHide;
        // Targets this shot has already pushed; cleared when the shot goes back to its pool.
        List<GameObject> _pushed = new List<GameObject>();



        public override void OnTriggerStay2D(Collider2D collider)
        {
            // Works in OnTriggerStay2D, so a target is pushed on the first physics step of overlap
            // and skipped on the later ones.
            if (_ignoredGameObjects.Contains(collider.gameObject))
                return;

            if (!MMLayers.LayerInLayerMask(collider.gameObject.layer, TargetLayerMask))
                return;

            if (_pushed.Contains(collider.gameObject))
                return;
            _pushed.Add(collider.gameObject);

            _colliderCorgiController = collider.GetComponent<CorgiController>();
            var rBody = collider.GetComponent<Rigidbody2D>();

            
            /// If it has a super push ability
            var extraPush = collider.GetComponent<ExtraPushEffect>();
            // ExtraPushEffect targets skip every knockback step but still go through DoDamage.
            if(extraPush != null)
            {
                extraPush.Trigger();
                DoDamage(collider);
                return;
            }
            
            if (_colliderCorgiController != null)
            {
                var bt = collider.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();

                if (bt != null)
                {
                    collider.gameObject.AddComponent<DisableComponent>().ComponentToDisable(bt, behaviourSilenceDuration);
                }


                // Each axis points against the sign of the target's speed plus the shot's
                // velocity. Speeds (2, 0) and (6, -1) sum to (8, -1), giving (-knockback.x,
                // +knockback.y). Mathf.Sign returns 1 for zero, so a zero sum pushes toward the
                // negative side.
                Vector2 combinedSpeed = _colliderCorgiController.Speed + _velocity;
                var DamageForce = new Vector2(-1 * Mathf.Sign(combinedSpeed.x) * DamageCausedKnockbackForce.x, -1 * Mathf.Sign(combinedSpeed.y) * DamageCausedKnockbackForce.y);


                ///old Corgi general stuffs
                if (DamageCausedKnockbackType == KnockbackStyles.SetForce)
                {
                    _colliderCorgiController.SetForce(DamageForce);
                }

                if (DamageCausedKnockbackType == KnockbackStyles.AddForce)
                {
                    _colliderCorgiController.AddForce(DamageForce);
                }


            }

            else if (rBody != null)
            {
                // Rigidbody targets ignore the knockback style and always get a timed force of
                // DamageCausedKnockbackForce × impactForce, its x turned the way the shot travels.
                var pushForce = new Vector2(Mathf.Sign(_velocity.x) * DamageCausedKnockbackForce.x, DamageCausedKnockbackForce.y) * impactForce;
                collider.gameObject.AddComponent<ProlongedForce>().ApplyForce(pushForce, impactDuration);

                if (collider.tag == "Super Push")
                {
                    collider.gameObject.AddComponent<ProlongedForce>().ApplyForce(pushForce, impactDuration);
                    collider.gameObject.AddComponent<ProlongedForce>().ApplyForce(pushForce, impactDuration);
                    // Only the latest Super Push target is remembered. Another one within 1.5
                    // seconds replaces it, and both Hide calls deactivate the newer object.
                    _toHide = collider.gameObject;
                    Invoke("Hide", 1.5f);
                }
            }
            DoDamage(collider);
        }

        /// <summary>
        /// If the collider has a Health, the damageable response runs; otherwise the non-damageable
        /// response runs.
        /// </summary>
        void DoDamage(Collider2D collider)
        {
            _colliderHealth = collider.GetComponent<Health>();
            if (_colliderHealth != null)
                OnCollideWithDamageable(_colliderHealth);
            else
                OnCollideWithNonDamageable();
        }

        void Hide()
        {
            _toHide.SetActive(false);
        }

        void OnDisable()
        {
            _pushed.Clear();
        }

    }

}
