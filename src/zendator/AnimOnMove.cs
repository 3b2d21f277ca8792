/*
 * Plays a walk or idle Spine animation based on the CorgiController's horizontal speed. Each
 * physics step it also flips the sprite toward the BehaviorTree's "Direction" variable. Play
 * ignores requests while health is zero or below, and when the requested animation name equals the
 * last one played, so an animation restarts only when it changes. Start seeds lastAnim with walk
 * so that the first Play(idle) goes through.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using UniRx;
using MoreMountains.CorgiEngine;
using Spine.Unity;

namespace zendator
{
    public class AnimOnMove : MonoBehaviour
    {
        public SpineAnimData walk;
        public SpineAnimData idle;
        public SkeletonAnimation anim;
        public Health _health;

        BehaviorTree _behavior;
        protected SpineAnimData lastAnim;
        CorgiController _control;

        public Vector2 _startPos;
        public float _walkDir = -1;

        void Start()
        {
            _control = GetComponent<CorgiController>();
            _health = GetComponent<Health>();
            _behavior = GetComponent<BehaviorTree>();
            lastAnim = walk;
            Play(idle);
        }

        void Play(SpineAnimData dat)
        {
            if (_health.CurrentHealth <= 0)
            {
                return;
            }
            if (dat.animName == lastAnim.animName)
            {
                return;
            }
            lastAnim = dat;
            dat.Play(anim);
            dat.isPlaying = true;
        }

        /// <summary>
        /// Returns orig with the sign of test. For example, orig 2 and test -0.5 give -2. A test of
        /// 0 counts as positive.
        /// </summary>
        float MatchSide(float orig, float test)
        {
            if ((orig < 0f) == (test < 0f))
            {
                return orig;
            }
            return -orig;
        }

        void FixedUpdate()
        {
            var speed = Mathf.Abs(_control.Speed.x);
            _startPos = (Vector2)_behavior.GetVariable("Direction").GetValue();
            // Only the sign of localScale.x changes, so its size is kept.
            transform.localScale = transform.localScale.UpX(MatchSide(transform.localScale.x, _startPos.x));

            // A speed of exactly 0.1 matches neither branch.
            if (speed < .1f)
            {
                Play(idle);
                return;
            }
            else if (speed > .1f)
            {
                Play(walk);
            }
        }
    }
}
