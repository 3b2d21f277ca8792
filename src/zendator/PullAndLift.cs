/*
 * When an object in layermask enters the trigger, waits initialWaitTime seconds. It then tweens
 * this object to pullToTarget while tweening linkedTransform upward by the same distance, both
 * over timeToAnimate seconds. Leaving the trigger before the wait ends cancels the pending start.
 * On player respawn, both transforms return to the positions recorded in Awake.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using DG.Tweening;
using zendator;
using UnityEngine.UI;

namespace zendator
{
    public class PullAndLift : MonoBehaviour, Respawnable
    {
        public Transform pullToTarget;
        public Transform linkedTransform;
        private Collider _collider;
        public LayerMask layermask;

        public float timeToAnimate = 3f;
        public float initialWaitTime = 1f;

        private Tweener _local;
        private Tweener _linken;

        /// <summary>
        /// Snapshots are taken in Awake, before any tween moves either transform, so that respawn
        /// can restore them.
        /// </summary>
        private PositionData _localData;
        private PositionData _linkedData;

        void Awake()
        {
            _localData = new PositionData(transform);
            _linkedData = new PositionData(linkedTransform);

        }



        void Update()
        {
        }

        private void Animate()
        {
            float distance = Vector3.Distance(transform.position, pullToTarget.position);
            _local = transform.DOMove(pullToTarget.position, timeToAnimate);
            // The linked object rises by the straight-line distance this object travels; for
            // example, a 2-unit pull lifts it 2 units on the Y axis.
            Vector3 springState = new Vector3(0f, distance);
            Vector3 pullTo = linkedTransform.position + springState;
            _linken = linkedTransform.DOMove(pullTo, timeToAnimate);
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            bool isInLayerMask = MMLayers.LayerInLayerMask(collider.gameObject.layer, layermask);
            if (!isInLayerMask) return;
            Invoke("Animate", initialWaitTime);
        }

        void OnTriggerExit2D(Collider2D collider)
        {

            bool isInLayerMask = MMLayers.LayerInLayerMask(collider.gameObject.layer, layermask);
            if (!isInLayerMask) return;

            CancelInvoke();
        }

        public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
        {

            if (_local != null)
            {
                print("GotKill");
            }


            DOTween.Clear(true);

            print("DoRespawn");

            _localData.SetTransform(transform, false);
            _linkedData.SetTransform(linkedTransform, false);


        }

    }
}
