/*
 * JustGrounded state, reached on Grounded from JumpStart or JumpEnd, with two transitions set by
 * the machine's Compose: Stop to Idle and Moving to Run.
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
    
    
    public class JustGrounded : uFrame.MVVM.StateMachines.State {

        /// <summary>
        /// Both fields stay null until Compose assigns them; StopTransition and MovingTransition
        /// pass them to the base State as they are.
        /// </summary>
        StateTransition _Stop;

        StateTransition _Moving;
        
        public StateTransition Stop
        {
            get {
                return _Stop;
            }
            set {
                _Stop = value;
            }
        }

        public StateTransition Moving
        {
            get {
                return _Moving;
            }
            set {
                _Moving = value;
            }
        }
        
        public override string Name {
            get {
                return "JustGrounded";
            }
        }
        
        public virtual void StopTransition() {
            base.Transition(this.Stop);
        }
        
        public virtual void MovingTransition() {
            base.Transition(this.Moving);
        }
    }
}
