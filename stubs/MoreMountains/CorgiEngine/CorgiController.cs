// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): CorgiController, which integrates the forces it is
// given and gravity into Speed and moves its transform each frame. Ground and walls are what the host says
// (State.IsGrounded, IsCollidingLeft/Right stop the speed into them); an upward speed leaves the ground.
using System;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    [Serializable]
    public class CorgiControllerParameters {
        public float Gravity = -30f;
        public bool DrawRaycastsGizmos = true;
    }

    public class CorgiControllerState {
        public bool IsGrounded { get; set; }
        public bool IsCollidingLeft { get; set; }
        public bool IsCollidingRight { get; set; }
    }

    public class CorgiController : MonoBehaviour {
        public CorgiControllerParameters Parameters = new CorgiControllerParameters();
        public LayerMask PlatformMask;
        public LayerMask OneWayPlatformMask;
        public LayerMask MovingOneWayPlatformMask;

        public CorgiControllerState State { get; } = new CorgiControllerState();
        public Vector2 Speed => _speed;

        protected Vector2 _speed;
        protected bool _gravityActive = true;
        protected float _fallSlowFactor;

        public void SetForce(Vector2 force) => _speed = force;
        public void AddForce(Vector2 force) => _speed += force;
        public void SetHorizontalForce(float x) => _speed.x = x;
        public void SetVerticalForce(float y) => _speed.y = y;
        public void GravityActive(bool state) => _gravityActive = state;
        public void SlowFall(float factor) => _fallSlowFactor = factor;

        public void ResetParameters() {
            _fallSlowFactor = 0;
            _gravityActive = true;
        }

        public float Width() {
            var box = GetComponent<BoxCollider2D>();
            return (box != null ? box.size.x : 1f) * Mathf.Abs(transform.lossyScale.x);
        }

        void LateUpdate() {
            float dt = Time.deltaTime;
            if (_gravityActive && !State.IsGrounded) _speed.y += Parameters.Gravity * dt;
            if (_fallSlowFactor != 0) _speed.y *= _fallSlowFactor;
            if (_speed.y > 0) State.IsGrounded = false;
            else if (State.IsGrounded) _speed.y = 0;
            if ((State.IsCollidingRight && _speed.x > 0) || (State.IsCollidingLeft && _speed.x < 0)) _speed.x = 0;
            transform.position += (Vector3)(_speed * dt);
        }
    }
}
