// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): CameraController, which keeps the camera on its
// target (by default the LevelManager's first player) at the target's position plus its offsets.
using System.Linq;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class CameraController : MonoBehaviour {
        public Transform Target;
        public Vector3 CameraOffset;
        public float ZoomSpeed = 0.4f;

        protected CorgiController _targetController;
        protected Vector3 _lookAheadPos;
        protected Vector3 _lookDirectionModifier;
        protected float _offsetZ;

        protected virtual void Start() {
            if (Target == null) {
                var level = FindObjectOfType<LevelManager>();
                var player = level != null ? level.Players.FirstOrDefault() : null;
                if (player != null) Target = player.transform;
            }
            if (Target == null) return;
            _targetController = Target.GetComponent<CorgiController>();
            _offsetZ = (transform.position - Target.position).z;
        }

        protected virtual void Update() {
            if (Target == null) return;
            if (_targetController != null) Zoom();
            transform.position = Target.position + _lookAheadPos + Vector3.forward * _offsetZ + _lookDirectionModifier + CameraOffset;
        }

        protected virtual void Zoom() { }
    }
}
