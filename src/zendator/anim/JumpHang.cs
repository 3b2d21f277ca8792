/*
 * JumpHang state with four outgoing transitions set by the machine's Compose: Grip to RopeCling,
 * JustDied to Dead, LevelComplete to PlayEndAnim and Grounded to JumpEnd. It is entered from
 * JumpEnd, JumpStart, Run and RopeCling, and each Transition method forwards its stored transition
 * to the base State.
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
    
    
    public class JumpHang : uFrame.MVVM.StateMachines.State {

        /// <summary>
        /// Backing fields for the transitions, null until Compose assigns them.
        /// </summary>
        StateTransition _Grip;

        StateTransition _JustDied;

        StateTransition _LevelComplete;

        StateTransition _Grounded;
        
        public StateTransition Grip
        {
            get {
                return _Grip;
            }
            set {
                _Grip = value;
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

        public StateTransition LevelComplete
        {
            get {
                return _LevelComplete;
            }
            set {
                _LevelComplete = value;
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
        
        public override string Name {
            get {
                return "JumpHang";
            }
        }
        
        /// <summary>
        /// GripTransition here and RopeCling's GripReleaseTransition move the machine back and
        /// forth between JumpHang and RopeCling.
        /// </summary>
        public virtual void GripTransition() {
            base.Transition(this.Grip);
        }
        
        public virtual void JustDiedTransition() {
            base.Transition(this.JustDied);
        }
        
        public virtual void LevelCompleteTransition() {
            base.Transition(this.LevelComplete);
        }
        
        /// <summary>
        /// Grounded here goes to JumpEnd rather than JustGrounded.
        /// </summary>
        public virtual void GroundedTransition() {
            base.Transition(this.Grounded);
        }
    }
}
