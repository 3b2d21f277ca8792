/*
 * A character ability that lets outside code move the character without player input. BeingMoved
 * switches to ControlledMovement and schedules Done, which restores Normal, turns gravity on and
 * clears force; NotBeingMoved does this at once and drops the target. MoveTo sets a target that
 * ProcessAbility steps toward by maxDistDelta per call with gravity off, and blocks horizontal
 * movement. After the target is cleared, the next ProcessAbility runs a one-shot restore that
 * re-enables horizontal movement after timeTilRestore.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System;
using UnityEngine;

namespace zendator
{
    public class ForcedMoveAbility : CharacterAbility
    {
        public float maxDistDelta = .1f;

        bool zeroVelocity;

        Transform _target;

    
        public float timeTilRestore;


        CharacterHorizontalMovement _horizontal;
        private Action _restoreHorizontal = () => { };

        public override string HelpBoxText()
        {
            return "Allows someting from outside needs to move the character without interference";
        }
        public CharacterStates.CharacterConditions movementCondition { get { return _condition.CurrentState; } }


        void LateUpdate()
        {
        }


        protected override void Initialization()
        {
            base.Initialization();
            _horizontal = GetComponent<CharacterHorizontalMovement>();
        }

        public override void ProcessAbility()
        {
            if (_target != null)
            {
                Vector3 newPos = Vector3.MoveTowards(transform.position, _target.position, maxDistDelta);
                transform.position = newPos;
            }

            else
            {
                _restoreHorizontal();
            }
        }


        /// <summary>
        /// Places the character in ControlledMovement for the given time. CancelInvoke replaces any
        /// earlier Done timer and leaves a pending Restore to run.
        /// </summary>
        public void BeingMoved(float duration, bool _zeroVel = true)
        {
            _condition.ChangeState(CharacterStates.CharacterConditions.ControlledMovement);


            zeroVelocity = _zeroVel;
            CancelInvoke("Done");
            Invoke("Done", duration);
        }

        void SetupRestore()
        {
            _horizontal.AbilityPermitted = false;
            // The action replaces itself with a no-op on its first run, so each MoveTo schedules
            // Restore only once. Zeroing timeTilRestore afterwards makes later restores run
            // without delay.
            _restoreHorizontal = () =>
            {
                _restoreHorizontal = () => { };

                Invoke("Restore", timeTilRestore);
                this.timeTilRestore = 0;
            };
        }

        void Restore()
        {
            GetComponent<CharacterHorizontalMovement>().AbilityPermitted = true;
        }

        void Done()
        {
            _condition.ChangeState(CharacterStates.CharacterConditions.Normal);
            _controller.GravityActive(true);
            _controller.SetForce(Vector2.zero);
        }

        public void NotBeingMoved()
        {
            // Cancels every pending invoke on this component, both Done and any scheduled Restore,
            // before running Done immediately.
            CancelInvoke();
            Done();
            _target = null;
        }

        public void MoveTo(Transform target)
        {
            _target = target;
            _condition.ChangeState(CharacterStates.CharacterConditions.ControlledMovement);
            _controller.GravityActive(false);
            SetupRestore();
        }
    }
}
