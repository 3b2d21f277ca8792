/*
 * JumpStart state, entered from Idle on Jump or NotGrounded and from Run on Jump. It has five
 * outgoing transitions set by the machine's Compose: AnimationComplete to JumpHang, Grip to
 * RopeCling, Grounded to JustGrounded, LevelComplete to PlayEndAnim and JustDied to Dead. Each
 * Transition method hands its transition to the base State's Transition.
 */
using UnityEngine;
namespace zendator.anim {
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Logging;
    using uFrame.MVVM.EventDispatcher;
    using uFrame.MVVM.StateMachines;
    
    
    public class JumpStart : uFrame.MVVM.StateMachines.State {

        /// <summary>
        /// Backing fields for the transitions, null until Compose assigns them through the
        /// properties.
        /// </summary>
        StateTransition _AnimationComplete;

        StateTransition _LevelComplete;

        StateTransition _Grip;

        StateTransition _Grounded;

        StateTransition _JustDied;
        
        public StateTransition AnimationComplete
        {
            get {
                return _AnimationComplete;
            }
            set {
                _AnimationComplete = value;
            }
        }

        public StateTransition LevelComplete
        {
            get {
                return _LevelComplete;
            }
            set {
                _LevelComplete = value;
            }
        }

        public StateTransition Grip
        {
            get {
                return _Grip;
            }
            set {
                _Grip = value;
            }
        }

        public StateTransition Grounded
        {
            get {
                return _Grounded;
            }
            set {
                _Grounded = value;
            }
        }

        public StateTransition JustDied
        {
            get {
                return _JustDied;
            }
            set {
                _JustDied = value;
            }
        }
        
        public override string Name {
            get {
                return "JumpStart";
            }
        }
        
        /// <summary>
        /// No other state has an AnimationComplete transition; this one moves on to JumpHang.
        /// </summary>
        public virtual void AnimationCompleteTransition() {
            base.Transition(this.AnimationComplete);
        }
        
        public virtual void LevelCompleteTransition() {
            base.Transition(this.LevelComplete);
        }
        
        public virtual void GripTransition() {
            base.Transition(this.Grip);
        }
        
        /// <summary>
        /// Grounded here skips JumpHang and JumpEnd and goes straight to JustGrounded.
        /// </summary>
        public virtual void GroundedTransition() {
            base.Transition(this.Grounded);
        }
        
        public virtual void JustDiedTransition() {
            base.Transition(this.JustDied);
        }
    }
}
