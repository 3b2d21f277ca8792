/*
 * JumpEnd state with six outgoing transitions set by the machine's Compose: StillinAir and Jump
 * both to JumpHang, Grip to RopeCling, Grounded to JustGrounded, LevelComplete to PlayEndAnim and
 * JustDied to Dead. Each Transition method passes one of them to the base State's Transition.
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
    
    
    public class JumpEnd : uFrame.MVVM.StateMachines.State {

        /// <summary>
        /// Backing fields for the transitions; each stays null until Compose assigns its property.
        /// </summary>
        StateTransition _StillinAir;

        StateTransition _Jump;

        StateTransition _Grip;

        StateTransition _Grounded;

        StateTransition _LevelComplete;

        StateTransition _JustDied;
        
        public StateTransition StillinAir
        {
            get {
                return _StillinAir;
            }
            set {
                _StillinAir = value;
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

        public StateTransition LevelComplete
        {
            get {
                return _LevelComplete;
            }
            set {
                _LevelComplete = value;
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
                return "JumpEnd";
            }
        }
        
        /// <summary>
        /// StillinAirTransition and JumpTransition reach the same target, JumpHang, through two
        /// separate transition objects.
        /// </summary>
        public virtual void StillinAirTransition() {
            base.Transition(this.StillinAir);
        }
        
        public virtual void JumpTransition() {
            base.Transition(this.Jump);
        }
        
        public virtual void GripTransition() {
            base.Transition(this.Grip);
        }
        
        /// <summary>
        /// Leads to JustGrounded; this is the second landing step, after JumpHang's Grounded has
        /// brought the machine to JumpEnd.
        /// </summary>
        public virtual void GroundedTransition() {
            base.Transition(this.Grounded);
        }
        
        /// <summary>
        /// LevelComplete and JustDied lead to PlayEndAnim and Dead, the same targets these triggers
        /// have in every state that carries them.
        /// </summary>
        public virtual void LevelCompleteTransition() {
            base.Transition(this.LevelComplete);
        }
        
        public virtual void JustDiedTransition() {
            base.Transition(this.JustDied);
        }
    }
}
