/*
 * Chooses a Spine animation from the character's condition, movement state and speed, checking
 * them in priority order. Death comes first, then rope gripping, and a parent named Grip stops
 * further choices. Next, falling plays jump and landing plays landJump. On the ground, speed picks
 * idle or running, though ladder climbing can override either. Play shows only the skeleton object
 * a clip needs, and the idle clip rotates on a repeating timer.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Tools = MoreMountains.Tools;

namespace zendator
{
    /// <summary>
    /// Picks Spine animations from character state: the character's ProcessAbility calls Check
    /// every frame.
    /// </summary>
    public class SpineAnimationControl : CharacterAbility
    {
        public Spine.Unity.SkeletonAnimation _animation;
        public Spine.Unity.SkeletonAnimation _back;
        List<SkeletonAnimation> _aniList;
        /// <summary>
        /// -1 matches no skeleton index, so the first Play always activates its object.
        /// </summary>
        int animIndex = -1;

        public List<SpineAnimData> idles;
        public float switchIdleEvery;

        public SpineAnimData running;
        public SpineAnimData ladderClimb;
        public SpineAnimData shoot;
        public SpineAnimData jump;
        public SpineAnimData landJump;
        public SpineAnimData Die;
        public SpineAnimData ropeCling;
        SpineAnimData ledgeCling;


        #region Update Vars
        public float speed;
        public float vSpeed;
        public float ladderSpeed;
        public bool isGrounded;
        #endregion

        bool _wasGrounded;
        SpineAnimData lastPlayed;
        SpineAnimData currentIdle;

        Queue<SpineAnimData> idlesQ;

        ForceShoot shooter;


        public override void ProcessAbility()
        {
            Check();
        }

        public void Check()
        {
            speed = Mathf.Abs(_controller.Speed.x);
            vSpeed = _controller.Speed.y;
            isGrounded = _controller.State.IsGrounded;

            #region Condition
            if (_condition.CurrentState == CharacterStates.CharacterConditions.Dead)
            {
                if (!PlayedLast(Die))
                {
                    Play(Die);
                }
                return;
            }
            #endregion

            // ropeCling is played only when it was not the last clip. Once it is the last clip,
            // the checks fall through to the ones below.
            if (_character.MovementState.CurrentState == CharacterStates.MovementStates.Gripping && !PlayedLast(ropeCling))
            {
                Play(ropeCling);
                print("I CLING ROPESDFSDF");
                return;
            }

            if (transform.parent != null && transform.parent.gameObject.name == "Grip")
            {
                return;
            }

            #region Falling
            if (IsFalling() && !PlayedLast(jump))
            {
                Play(jump);
                print("IJUMP");
            }

            // A landing is detected when jump was the last clip and the character is no longer
            // falling. landJump then stays until another branch plays something else.
            if (!IsFalling() && PlayedLast(jump))
            {
                Play(landJump);
                return;
            }
            #endregion

            #region Movement

            // A speed of exactly 0.1 matches neither branch, so the last clip keeps playing.
            if (speed < 0.1f && !PlayedLast(currentIdle) && isGrounded)
            {
                Play(currentIdle);
            }
            else if (speed > 0.1f && isGrounded && !PlayedLast(running))
            {
                Play(running);
            }

            // The ladder check runs after the ground checks, so it replaces an idle or run picked
            // earlier in the same call.
            if (_movement.CurrentState == CharacterStates.MovementStates.LadderClimbing && !PlayedLast(ladderClimb))
            {
                Play(ladderClimb);
            }

            #endregion
        }



        bool IsFalling()
        {
            // Also refreshes isGrounded. Falling means airborne, not on a wall or ladder, and not
            // dead.
            isGrounded = _controller.State.IsGrounded;
            bool wallCling = _movement.CurrentState == CharacterStates.MovementStates.WallClinging;
            bool ladderCling = _movement.CurrentState == CharacterStates.MovementStates.LadderClimbing;
            bool notDead = (_condition.CurrentState != CharacterStates.CharacterConditions.Dead);

            return (!isGrounded && !wallCling && !ladderCling && notDead);
        }

        /// <summary>
        /// Compares names rather than references, so two data objects with the same animName count
        /// as the same clip.
        /// </summary>
        bool PlayedLast(SpineAnimData data)
        {
            if (lastPlayed == null)
            {
                return false;
            }

            return lastPlayed.animName == data.animName;
        }

        void Play(SpineAnimData data)
        {
            lastPlayed = data;


            if (_aniList == null)
            {//if we are not set up then return
                return;
            }

            //We are in a different object then activated we need to do some tricks
            if (animIndex != data.animObjectIndex)
            {
                // Hides both skeletons, then shows only the one at the clip's animObjectIndex.
                HideAnims();
                _aniList[data.animObjectIndex].gameObject.SetActive(true);
                animIndex = data.animObjectIndex;
            }


            SkeletonAnimation animComp = _aniList[data.animObjectIndex];
            data.Play(animComp);
        }

        void HideAnims()
        {
            if (_aniList == null) { return; }
            foreach (var ani in _aniList)
            {
                ani.gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            // idles needs at least one entry. With idles A and B, the first IdleChange keeps A and
            // moves it to the back, and after that the clip alternates B, A, B.
            currentIdle = idles[0];
            idlesQ = new Queue<SpineAnimData>(idles);
            // OnDisable cancels this repeating timer, so only one runs at a time.
            // switchIdleEvery must be above zero.
            InvokeRepeating("IdleChange", switchIdleEvery, switchIdleEvery);
            Tools.Singleton<StrangeEventManager>.Instance.pushFired.Subscribe(u => { }).AddTo(gameObject);

            // List order sets the animObjectIndex meaning: 0 is _animation and 1 is _back.
            _aniList = new List<SkeletonAnimation>();
            _aniList.Add(_animation);
            _aniList.Add(_back);
            
        }

        void OnDisable()
        {
            CancelInvoke("IdleChange");
        }

        void IdleChange()
        {
            currentIdle = idlesQ.Peek();

            var tmp = idlesQ.Dequeue();
            idlesQ.Enqueue(tmp);
        }

    }
}
