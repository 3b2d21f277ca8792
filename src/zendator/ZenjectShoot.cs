/*
 * Projectile weapon whose use does not fire directly. While the power is not recharging, use
 * publishes pushFired; a later spawnPushProjectile event runs the BigFreeze. Each player spawn
 * resets the travel origin of the recharge tracker.
 */
using UniRx;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
// ReSharper disable InconsistentNaming
using zendator.powers;

namespace zendator {
    public class ZenjectShoot : ProjectileWeapon {
        public BigFreeze freeze;
    
        //Blocks firing while the power is recharging
        bool CanShoot {
            get {
				return Singleton<RestorePowerByTravel>.Instance.IsRecharging == false;
            }
        }

        public override void Initialize() {
            base.Initialize();

            Singleton<StrangeEventManager>.Instance.spawnPushProjectile.Subscribe(d => { FireWeapon(); }).AddTo(gameObject);
            Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u => {
				Singleton<RestorePowerByTravel>.Instance.ResetX();
			}).AddTo(gameObject);
        }

        /// <summary>
        /// While recharging, pressing fire does nothing.
        /// </summary>
        protected override void WeaponUse() {
            if (CanShoot) {
                Singleton<StrangeEventManager>.Instance.pushFired.OnNext(new Unit());
            }
        }
        
        private void FireWeapon() {
            freeze.Freeze();
        }
    }
}
