/*
 * Drone-mounted projectile weapon with two steps. Firing it tells the drone manager to shoot and
 * starts the UI cooldown circle, but spawns nothing. The projectile appears only when a
 * firedDroneWeapon event arrives, which calls the base weapon use. The spawn position comes from
 * the drone's gun transform rather than the character.
 */
using UniRx;
// ReSharper disable InconsistentNaming

using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace zendator {
    public class DroneShoot : ProjectileWeapon {

        public override void Initialize() {
            base.Initialize();

            Singleton<StrangeEventManager>.Instance.firedDroneWeapon.Subscribe(u => { ReciveEvent(); }).AddTo(gameObject);
        }

        /// <summary>
        /// Replaces projectile spawning; the base use runs later through ReciveEvent.
        /// </summary>
        protected override void WeaponUse() {
            Singleton<DroneManager>.Instance.Shoot();
            Singleton<ui.UICircleShoot>.Instance.Shoot(TimeBetweenUses);
        }

        public void ReciveEvent() {
            base.WeaponUse();
        }

        protected override void DetermineSpawnPosition() {
            var drone = Singleton<DroneManager>.Instance;
            var trans = drone.gunPos;
            if (Flipped) {
                // Rotating the offset by the gun's rotation keeps it aligned with the gun; when
                // flipped, it is mirrored by subtraction.
                _spawnPosition = trans.position - trans.rotation * ProjectileSpawnOffset;
            } else {
                _spawnPosition = trans.position + trans.rotation * ProjectileSpawnOffset;
            }
        }
    }
}
