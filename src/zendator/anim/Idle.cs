/*
 * Idle state, the machine's start state, holds five outgoing transitions that the machine's
 * Compose creates and assigns: Moving to Run, NotGrounded and Jump to JumpStart, LevelComplete to
 * PlayEndAnim and JustDied to Dead. Each Transition method hands its stored transition to the base
 * State's Transition.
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
    
    
    public class Idle : uFrame.MVVM.StateMachines.State {

        /// <summary>
        /// Transition fields stay null until Compose sets them through the properties; nothing in
        /// this class creates them.
        /// </summary>
        StateTransition _Moving;

        StateTransition _NotGrounded;

        StateTransition _LevelComplete;

        StateTransition _Jump;

        StateTransition _JustDied;
        
        public StateTransition Moving
        {
            get {
                return _Moving;
            }
            set {
                _Moving = value;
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

        public StateTransition LevelComplete
        {
            get {
                return _LevelComplete;
            }
            set {
                _LevelComplete = value;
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
                return "Idle";
            }
        }
        
        /// <summary>
        /// These methods take no arguments and only pass the matching transition to
        /// base.Transition, so calling one before Compose passes null.
        /// </summary>
        public virtual void MovingTransition() {
            base.Transition(this.Moving);
        }
        
        public virtual void NotGroundedTransition() {
            base.Transition(this.NotGrounded);
        }
        
        public virtual void LevelCompleteTransition() {
            base.Transition(this.LevelComplete);
        }
        
        /// <summary>
        /// Jump and NotGrounded lead to the same target, JumpStart, through two separate transition
        /// objects.
        /// </summary>
        public virtual void JumpTransition() {
            base.Transition(this.Jump);
        }
        
        public virtual void JustDiedTransition() {
            base.Transition(this.JustDied);
        }
    }
}
