// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): Weapon, ProjectileWeapon (fires projectiles taken
// from its object pooler at its spawn position) and Projectile (moves along its direction, returns to the pool
// when its life time is over).
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class Weapon : MonoBehaviour {
        public float TimeBetweenUses = 1f;

        public Character Owner { get; internal set; }
        public bool Flipped => Owner != null && !Owner.IsFacingRight;

        protected float _nextUseAt;

        public virtual void Initialize() { }

        /// <summary>
        /// This stub fires within this call whenever the cooldown allows, whereas Corgi Engine's
        /// Weapon moves through its weapon states and uses the weapon from its update loop.
        /// </summary>
        public void WeaponInputStart() {
            if (Time.time < _nextUseAt) return;
            _nextUseAt = Time.time + TimeBetweenUses;
            WeaponUse();
        }

        protected virtual void WeaponUse() { }
    }

    public class ProjectileWeapon : Weapon {
        public Vector3 ProjectileSpawnOffset;
        public ObjectPooler ObjectPooler;

        protected Vector3 _spawnPosition;

        public override void Initialize() {
            base.Initialize();
            if (ObjectPooler == null) ObjectPooler = GetComponent<ObjectPooler>();
        }

        protected override void WeaponUse() {
            DetermineSpawnPosition();
            SpawnProjectile(_spawnPosition);
        }

        protected virtual void DetermineSpawnPosition() {
            _spawnPosition = Flipped ? transform.position - transform.rotation * ProjectileSpawnOffset
                                     : transform.position + transform.rotation * ProjectileSpawnOffset;
        }

        protected GameObject SpawnProjectile(Vector3 position) {
            if (ObjectPooler == null) ObjectPooler = GetComponent<ObjectPooler>();
            var next = ObjectPooler != null ? ObjectPooler.GetPooledGameObject() : null;
            if (next == null) return null;
            next.transform.position = position;
            var damage = next.GetComponent<DamageOnTouch>();
            if (damage != null && Owner != null) damage.IgnoreGameObject(Owner.gameObject);
            next.SetActive(true);
            var projectile = next.GetComponent<Projectile>();
            if (projectile != null) projectile.SetDirection(transform.rotation * (Flipped ? Vector3.left : Vector3.right));
            return next;
        }
    }

    public class Projectile : MonoBehaviour {
        public float Speed = 10f;
        public float LifeTime = 2f;
        public Vector3 Direction = Vector3.right;

        protected virtual void Initialization() { }

        public virtual void Movement() {
            transform.position += Direction * (Speed * Time.deltaTime);
        }

        public void SetDirection(Vector3 newDirection) => Direction = newDirection;

        void OnEnable() {
            Initialization();
            if (LifeTime > 0) Invoke("LifeTimeOver", LifeTime);
        }

        void OnDisable() => CancelInvoke();

        void Update() => Movement();

        void LifeTimeOver() => gameObject.SetActive(false);
    }
}
