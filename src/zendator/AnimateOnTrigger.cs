/*
 * Whenever any collider enters this object's trigger, tweens objToAnimate with DOTween to
 * endPoint's local position over duration seconds.
 */
using UnityEngine;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator
{
    public class AnimateOnTrigger : MonoBehaviour
    {
        public GameObject objToAnimate;
        public GameObject endPoint;

        public float duration;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            // Each entry starts a new tween. endPoint's localPosition is used as a local position
            // of objToAnimate, so each value is read in its own parent's space.
            objToAnimate.transform.DOLocalMove(endPoint.transform.localPosition, duration);
        }
    }
}
