/*
 * Shoot plays the _shoot Spine animation data on _animation, then invokes every listener attached
 * to evtShoot, in that order.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator {
    public class DroneManager: Singleton<DroneManager> {
        public Transform gunPos;
        public SpineAnimData _idle;
        public SpineAnimData _shoot;
        public Spine.Unity.SkeletonAnimation _animation;
        public UnityEngine.Events.UnityEvent evtShoot; // shootEvt


        public void Shoot() {
            _shoot.Play(_animation);
            evtShoot.Invoke();
        }
    }

}
