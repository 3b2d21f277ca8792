/*
 * A trigger zone that hands the camera a path when a Corgi character enters. A character with a
 * ForcedMoveAbility is moved toward this object and recorded, and the path (Path points offset by
 * _originalTransformPosition) is published on cameraFollowPath. Any other character is teleported
 * straight to the path's last point. When the camera reports pathDone, the recorded character is
 * released from forced movement and placed on that last point.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Events;
using MoreMountains.CorgiEngine;
using UniRx;
using System.Linq;
using UnityEngine.Serialization;

namespace zendator
{
    public class CameraMoveWithPath : MonoBehaviour
    {
        /// <summary>
        /// Offsets relative to _originalTransformPosition. The list needs at least one point,
        /// because GetLastPoint uses Enumerable.Last, which throws on an empty list.
        /// </summary>
        public List<Vector3> Path;

        public UnityEvent begin;

        [ReadOnly]
        [SerializeField]
        protected Vector3 _originalTransformPosition;

        [SerializeField, HideInInspector]
        protected bool _originalTransformPositionStatus = false;
        private bool _active;
        Transform _character;
        public float hideDelay = 1f;
        private void Start()
        {
            _active = true;
            // Every instance receives pathDone, so only the one that recorded a character acts.
            // Clearing _character afterwards keeps later completions from moving that character
            // again.
            Singleton<StrangeEventManager>.Instance.pathDone.Subscribe((Unit u) =>
            {
                if (_character == null)
                {
                    return;
                }

                ForcedMoveAbility forcedMove = _character.GetComponent<ForcedMoveAbility>();
                forcedMove.NotBeingMoved();

                GetChar().position = GetLastPoint();
                _character = null;
            });
        }

        void MoveStop()
        {

        }

        void Update()
        {
        }
        void OnEnable()
        {
        }
        void OnDisable()
        {
            
        }
        Transform GetChar()
        {
            return _character;
        }
        List<Vector3> GetFullPath()
        {
            List<Vector3> vs = new List<Vector3>();
            foreach (Vector3 v in Path)
            {
                // For example, Path (0,2,0) and (5,2,0) with origin (10,0,0) yields (10,2,0) then
                // (15,2,0), and GetLastPoint returns (15,2,0).
                vs.Add(v + _originalTransformPosition);
            }
            return vs;
        }
        Vector3 GetLastPoint()
        {
            return Path.Last() + _originalTransformPosition;
        }
        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            var controller = collider.GetComponent<CorgiController>();
            if (controller == null)
            {
                return;
            }
            ForcedMoveAbility forcedMove = collider.GetComponent<ForcedMoveAbility>();
            if (forcedMove != null)
            {
                forcedMove.timeTilRestore = 0.5f;
                 forcedMove.MoveTo(transform);
            }
            else
            {
            
                // A character without the ability is not recorded and no path is published; it
                // lands directly on the final point.
                collider.transform.position = GetLastPoint();
                return;
            }
            _character = collider.transform;
            print(_character.name);
            // Published after _character is set, so the pathDone handler has a character to
            // release when the camera finishes.
            Singleton<StrangeEventManager>.Instance.cameraFollowPath.OnNext(GetFullPath());
            begin.Invoke();

        }
        protected virtual void OnDrawGizmos()
        {

        }
        /*
        /// <summary>
        /// Sets a new original transform
        /// </summary>
        /// <param name="newOriginalTransformPosition">New original transform.</param>
        */
        public virtual void UpdateOriginalTransformPosition(Vector3 newOriginalTransformPosition)
        {
            _originalTransformPosition = newOriginalTransformPosition;
        }
        /// <summary>
        /// Gets the original transform
        /// </summary>
        public virtual Vector3 GetOriginalTransformPosition()
        {
            return _originalTransformPosition;
        }

        /// <summary>
        /// Sets the original transform status.
        /// </summary>
        /// <param name="status">If set to <c>true</c> status.</param>
        public virtual void SetOriginalTransformPositionStatus(bool status)
        {
            _originalTransformPositionStatus = status;
        }

        /// <summary>
        /// Gets the original transform status.
        /// </summary>
        public virtual bool GetOriginalTransformPositionStatus()
        {
            return _originalTransformPositionStatus;
        }
    }
}
