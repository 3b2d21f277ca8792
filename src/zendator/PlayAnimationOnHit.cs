/*
 * When the trigger fires, plays anim on _skel and then invokes evt. It does not call
 * base.TriggerEnter.
 */
using UnityEngine;
using DG.Tweening;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Spine.Unity;

namespace zendator
{
    public class PlayAnimationOnHit : TriggerBase
    {
        public SpineAnimData anim;
        public SkeletonAnimation _skel;
        public UnityEngine.Events.UnityEvent evt;

        public override void TriggerEnter()
        {
            this.anim.Play(_skel);
            this.evt.Invoke();
        }
    }
}
