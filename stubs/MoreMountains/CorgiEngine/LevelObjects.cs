// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): level objects: PickableItem (picked by the player
// entering its trigger), Teleporter, FallingPlatform, PathMovement and WallClingingOverride.
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class PickableItem : MonoBehaviour {
        void OnTriggerEnter2D(Collider2D collider) {
            var character = collider.GetComponent<Character>();
            if (character == null || character.CharacterType != Character.CharacterTypes.Player) return;
            Pick();
            gameObject.SetActive(false);
        }

        protected virtual void Pick() { }
    }

    public class Teleporter : MonoBehaviour {
        public Teleporter Destination;

        protected readonly List<Transform> _ignoreList = new List<Transform>();

        void OnTriggerEnter2D(Collider2D collider) {
            if (Destination == null || _ignoreList.Contains(collider.transform) || collider.GetComponent<Character>() == null) return;
            Teleport(collider);
        }

        void OnTriggerExit2D(Collider2D collider) => _ignoreList.Remove(collider.transform);

        protected virtual void Teleport(Collider2D collider) {
            Destination._ignoreList.Add(collider.transform);
            collider.transform.position = Destination.transform.position;
        }
    }

    public class FallingPlatform : MonoBehaviour {
        public float TimeBeforeFall = 2f;
        public float FallSpeed = 2f;

        bool _contact;

        void OnTriggerStay2D(Collider2D collider) {
            var controller = collider.GetComponent<CorgiController>();
            if (controller != null && controller.State.IsGrounded) _contact = true;
        }

        void OnTriggerExit2D(Collider2D collider) {
            if (collider.GetComponent<CorgiController>() != null) _contact = false;
        }

        void Update() {
            if (TimeBeforeFall > 0) {
                if (_contact) TimeBeforeFall -= Time.deltaTime;
                return;
            }
            transform.position += Vector3.down * (FallSpeed * Time.deltaTime);
        }
    }

    public class PathMovement : MonoBehaviour {
        public float Speed = 1f;
        public List<Vector3> PathElements = new List<Vector3>();

        Vector3 _origin;
        int _next;
        int _step = 1;

        void Start() => _origin = transform.position;

        /// <summary>
        /// This stub always goes back and forth along the points, whereas Corgi Engine's
        /// PathMovement also offers other cycle options such as looping or moving only once.
        /// </summary>
        void Update() {
            if (PathElements.Count < 2) return;
            var target = _origin + PathElements[_next];
            transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
            if (transform.position != target) return;
            if (_next + _step < 0 || _next + _step >= PathElements.Count) _step = -_step;
            _next += _step;
        }
    }

    public class WallClingingOverride : MonoBehaviour {
        public bool CanWallClingToThis = true;
        public float WallClingingSlowFactor = 1f;
    }
}
