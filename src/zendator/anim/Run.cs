/*
 * Run state, reached from Idle or JustGrounded on Moving. It has five transitions set by the
 * machine's Compose: LevelComplete to PlayEndAnim, NotGrounded to JumpHang, Stop to Idle, Jump to
 * JumpStart and JustDied to Dead. Each Transition method forwards one stored transition to the
 * base State's Transition.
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
    
    
    public class Run : uFrame.MVVM.StateMachines.State {

        /// <summary>
        /// Backing fields for the transitions, null until Compose assigns them through the
        /// properties.
        /// </summary>
        StateTransition _LevelComplete;

        StateTransition _NotGrounded;

        StateTransition _Stop;

        StateTransition _Jump;

        StateTransition _JustDied;
        
        public StateTransition LevelComplete
        {
            get {
                return _LevelComplete;
            }
            set {
                _LevelComplete = value;
            }
        }

        public StateTransition NotGrounded
        {
            get {
                return _NotGrounded;
            }
            set {
                _NotGrounded = value;
            }
        }

        public StateTransition Stop
        {
            get {
                return _Stop;
            }
            set {
                _Stop = value;
            }
        }

        public StateTransition Jump
        {
            get {
                return _Jump;
            }
            set {
                _Jump = value;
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
                return "Run";
            }
        }
        
        public virtual void LevelCompleteTransition() {
            base.Transition(this.LevelComplete);
        }
        
        /// <summary>
        /// NotGrounded from Run goes to JumpHang, whereas Idle's NotGrounded goes to JumpStart.
        /// </summary>
        public virtual void NotGroundedTransition() {
            base.Transition(this.NotGrounded);
        }
        
        /// <summary>
        /// Returns to Idle, the same target JustGrounded uses for Stop.
        /// </summary>
        public virtual void StopTransition() {
            base.Transition(this.Stop);
        }
        
        public virtual void JumpTransition() {
            base.Transition(this.Jump);
        }
        
        public virtual void JustDiedTransition() {
            base.Transition(this.JustDied);
        }
    }
}
