/*
 * A projectile weapon that spends one charge per use and regains charges one at a time, every
 * regenRate seconds, up to maxCharges. The overridden WeaponUse does not spawn anything. It lowers
 * the count, publishes pushFired and the charge count, and starts the UI shot circle. The
 * projectile spawns only when spawnPushProjectile is raised, which calls the base WeaponUse.
 */
using UniRx;
using UnityEngine;
using Tools = MoreMountains.Tools;

namespace zendator
{
    public class ForceShoot : MoreMountains.CorgiEngine.ProjectileWeapon
    {
        public int maxCharges;
        [MoreMountains.Tools.ReadOnly]
        public int charges;
        public float regenRate;


        public float minRefireRate;
        public static int maxOverride;

        public static ForceShoot Instance;

        
        float timeSinceLastShot;

        bool CanShoot { get { return charges > 0; } }

        void Awake()
        {
            // The static Instance points at whichever ForceShoot ran Awake last.
            Instance = this;
        }

        public override void Initialize()
        {
            base.Initialize();



            zendator.upgrade.PushInitialize.pushMaxCharges.Subscribe(pMax => { maxCharges = pMax; }).AddTo(gameObject);
            charges = maxCharges;


            Tools.Singleton<StrangeEventManager>.Instance.spawnPushProjectile.Subscribe(d => { SpawnPushProjectile(); }).AddTo(gameObject);
        }


        protected override void WeaponUse()
        {
            if (CanShoot)
            {
                charges--;


                minRefireRate = 0 ;
                Invoke("Recharge", regenRate);

                Tools.Singleton<StrangeEventManager>.Instance.pushFired.OnNext(new Unit());
                Tools.Singleton<StrangeEventManager>.Instance.charges.OnNext(new Tuple<float, float>(charges, maxCharges));

                Tools.Singleton<ui.UICircleShoot>.Instance.Shoot(TimeBetweenUses);
            }
        }


        void Recharge()
        {
            // CancelInvoke with no name stops every pending Recharge, so only one timer chain
            // runs. With maxCharges 3 and charges 1, two recharges bring it to 3, and then the
            // chain stops.
            CancelInvoke();
            charges++;

            if (charges < maxCharges)
            {
                Invoke("Recharge", regenRate);
            }

            Tools.Singleton<StrangeEventManager>.Instance.charges.OnNext(new Tuple<float, float>(charges, maxCharges));
        }


        void SpawnPushProjectile()
        {
            base.WeaponUse();
        }
    }

}
