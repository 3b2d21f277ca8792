/*
 * Defines the character's animation state machine: nine states and twelve named triggers, each
 * created on first read and kept in a field, plus a Compose step that builds the transition graph
 * between them. For each state that has exits, Compose creates its outgoing StateTransition
 * objects and adds each to the machine's Transitions list. It then pairs each one with a shared
 * trigger, points the state back at this machine and appends the state to the list it is given.
 * The machine starts in Idle. A trigger such as Jump is attached to several states with a
 * different target in each, so where it leads depends on the state it is attached to.
 */
using UnityEngine;
namespace zendator.anim {
    using System.Collections.Generic;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Logging;
    using uFrame.MVVM.EventDispatcher;
    using uFrame.MVVM.StateMachines;
    
    
    public class CharacterAnimationFSM : uFrame.MVVM.StateMachines.StateMachine {

        /// <summary>
        /// Both arguments are handed unchanged to the base StateMachine; nothing else in this class
        /// reads them.
        /// </summary>
        public CharacterAnimationFSM(uFrame.MVVM.ViewModels.ViewModel vm, string propertyName) : 
        base(vm, propertyName) {
        }

        /// <summary>
        /// Lets the machine be constructed without a view model or property name.
        /// </summary>
        public CharacterAnimationFSM() : 
        base(null, string.Empty) {
        }
        
        /// <summary>
        /// Returns the lazily created Idle, the same instance Compose wires up, so long as Idle is
        /// not replaced through its setter in between.
        /// </summary>
        public override uFrame.MVVM.StateMachines.State StartState {
            get {
                return this.Idle;
            }
        }

        /// <summary>
        /// Backing fields for the trigger properties below; each stays null until its property is
        /// first read or assigned.
        /// </summary>
        StateMachineTrigger _JustDied;
        StateMachineTrigger _Revived;
        StateMachineTrigger _Jump;
        StateMachineTrigger _StillinAir;
        StateMachineTrigger _Stop;
        StateMachineTrigger _AnimationComplete;
        StateMachineTrigger _Grounded;
        StateMachineTrigger _NotGrounded;
        StateMachineTrigger _GripRelease;
        StateMachineTrigger _Moving;
        StateMachineTrigger _LevelComplete;
        StateMachineTrigger _Grip;
        /// <summary>
        /// Backing fields for the state properties, filled on first read the same way; Compose
        /// reads them through the properties so every transition refers to one shared instance per
        /// state.
        /// </summary>
        JumpEnd _JumpEnd;
        JumpStart _JumpStart;
        Idle _Idle;
        Run _Run;
        Dead _Dead;
        JustGrounded _JustGrounded;
        PlayEndAnim _PlayEndAnim;
        RopeCling _RopeCling;
        JumpHang _JumpHang;

        /// <summary>
        /// Each trigger property creates its StateMachineTrigger on first read, owned by this
        /// machine and named after the property, and returns that same object afterwards; assigning
        /// null makes the next read create a fresh one. A trigger replaced after Compose is not the
        /// object Compose paired with the states, so assign replacements beforehand. JustDied is
        /// attached to JumpEnd, JumpStart, Idle, Run and JumpHang, all leading to Dead.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger JustDied
        {
            get {
                if ((object.ReferenceEquals(_JustDied, null))) {
                    _JustDied = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "JustDied");
                }
                return _JustDied;
            }
            set {
                _JustDied = value;
            }
        }

        /// <summary>
        /// Attached only to Dead, leading back to Idle; it is the only way out of Dead.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Revived
        {
            get {
                if ((object.ReferenceEquals(_Revived, null))) {
                    _Revived = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Revived");
                }
                return _Revived;
            }
            set {
                _Revived = value;
            }
        }

        /// <summary>
        /// Leads to JumpStart from Idle and Run, but from JumpEnd it goes to JumpHang instead.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Jump
        {
            get {
                if ((object.ReferenceEquals(_Jump, null))) {
                    _Jump = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Jump");
                }
                return _Jump;
            }
            set {
                _Jump = value;
            }
        }

        /// <summary>
        /// Attached only to JumpEnd, taking it to JumpHang.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger StillinAir
        {
            get {
                if ((object.ReferenceEquals(_StillinAir, null))) {
                    _StillinAir = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "StillinAir");
                }
                return _StillinAir;
            }
            set {
                _StillinAir = value;
            }
        }

        /// <summary>
        /// Returns to Idle from both Run and JustGrounded.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Stop
        {
            get {
                if ((object.ReferenceEquals(_Stop, null))) {
                    _Stop = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Stop");
                }
                return _Stop;
            }
            set {
                _Stop = value;
            }
        }

        /// <summary>
        /// Attached only to JumpStart, moving it on to JumpHang.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger AnimationComplete
        {
            get {
                if ((object.ReferenceEquals(_AnimationComplete, null))) {
                    _AnimationComplete = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "AnimationComplete");
                }
                return _AnimationComplete;
            }
            set {
                _AnimationComplete = value;
            }
        }

        /// <summary>
        /// Takes JumpStart and JumpEnd to JustGrounded but takes JumpHang to JumpEnd, so starting
        /// from JumpHang it takes two Grounded firings to reach JustGrounded.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Grounded
        {
            get {
                if ((object.ReferenceEquals(_Grounded, null))) {
                    _Grounded = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Grounded");
                }
                return _Grounded;
            }
            set {
                _Grounded = value;
            }
        }

        /// <summary>
        /// From Idle it leads to JumpStart, but from Run it goes straight to JumpHang, skipping
        /// JumpStart.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger NotGrounded
        {
            get {
                if ((object.ReferenceEquals(_NotGrounded, null))) {
                    _NotGrounded = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "NotGrounded");
                }
                return _NotGrounded;
            }
            set {
                _NotGrounded = value;
            }
        }

        /// <summary>
        /// Attached only to RopeCling, leading to JumpHang.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger GripRelease
        {
            get {
                if ((object.ReferenceEquals(_GripRelease, null))) {
                    _GripRelease = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "GripRelease");
                }
                return _GripRelease;
            }
            set {
                _GripRelease = value;
            }
        }

        /// <summary>
        /// Leads to Run from Idle and from JustGrounded.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Moving
        {
            get {
                if ((object.ReferenceEquals(_Moving, null))) {
                    _Moving = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Moving");
                }
                return _Moving;
            }
            set {
                _Moving = value;
            }
        }

        /// <summary>
        /// Attached to JumpEnd, JumpStart, Idle, Run and JumpHang, each going to PlayEndAnim, which
        /// has no outgoing transition.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger LevelComplete
        {
            get {
                if ((object.ReferenceEquals(_LevelComplete, null))) {
                    _LevelComplete = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "LevelComplete");
                }
                return _LevelComplete;
            }
            set {
                _LevelComplete = value;
            }
        }

        /// <summary>
        /// Takes JumpEnd, JumpStart and JumpHang to RopeCling; Idle and Run get no Grip transition.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Grip
        {
            get {
                if ((object.ReferenceEquals(_Grip, null))) {
                    _Grip = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Grip");
                }
                return _Grip;
            }
            set {
                _Grip = value;
            }
        }

        /// <summary>
        /// State properties follow the same create-on-first-read pattern as the triggers; a state
        /// replaced after Compose leaves the existing transitions pointing at the old object.
        /// JumpEnd is entered only from JumpHang on Grounded.
        /// </summary>
        public virtual JumpEnd JumpEnd
        {
            get {
                if ((object.ReferenceEquals(_JumpEnd, null))) {
                    _JumpEnd = new JumpEnd();
                }
                return _JumpEnd;
            }
            set {
                _JumpEnd = value;
            }
        }

        /// <summary>
        /// Entered from Idle on Jump or NotGrounded, and from Run on Jump.
        /// </summary>
        public virtual JumpStart JumpStart
        {
            get {
                if ((object.ReferenceEquals(_JumpStart, null))) {
                    _JumpStart = new JumpStart();
                }
                return _JumpStart;
            }
            set {
                _JumpStart = value;
            }
        }

        /// <summary>
        /// The start state; it is also reached from Run and JustGrounded on Stop and from Dead on
        /// Revived.
        /// </summary>
        public virtual Idle Idle
        {
            get {
                if ((object.ReferenceEquals(_Idle, null))) {
                    _Idle = new Idle();
                }
                return _Idle;
            }
            set {
                _Idle = value;
            }
        }

        /// <summary>
        /// Reached from Idle and JustGrounded on Moving.
        /// </summary>
        public virtual Run Run
        {
            get {
                if ((object.ReferenceEquals(_Run, null))) {
                    _Run = new Run();
                }
                return _Run;
            }
            set {
                _Run = value;
            }
        }

        /// <summary>
        /// Reached on JustDied from five states; RopeCling, JustGrounded and PlayEndAnim have no
        /// JustDied transition.
        /// </summary>
        public virtual Dead Dead
        {
            get {
                if ((object.ReferenceEquals(_Dead, null))) {
                    _Dead = new Dead();
                }
                return _Dead;
            }
            set {
                _Dead = value;
            }
        }

        /// <summary>
        /// Reached on Grounded from JumpStart or JumpEnd; it leaves only on Stop or Moving.
        /// </summary>
        public virtual JustGrounded JustGrounded
        {
            get {
                if ((object.ReferenceEquals(_JustGrounded, null))) {
                    _JustGrounded = new JustGrounded();
                }
                return _JustGrounded;
            }
            set {
                _JustGrounded = value;
            }
        }

        /// <summary>
        /// Reached on LevelComplete; Compose gives it no transitions or triggers, so nothing leads
        /// out of it.
        /// </summary>
        public virtual PlayEndAnim PlayEndAnim
        {
            get {
                if ((object.ReferenceEquals(_PlayEndAnim, null))) {
                    _PlayEndAnim = new PlayEndAnim();
                }
                return _PlayEndAnim;
            }
            set {
                _PlayEndAnim = value;
            }
        }

        /// <summary>
        /// Reached on Grip from JumpStart, JumpEnd and JumpHang; GripRelease is its only exit.
        /// </summary>
        public virtual RopeCling RopeCling
        {
            get {
                if ((object.ReferenceEquals(_RopeCling, null))) {
                    _RopeCling = new RopeCling();
                }
                return _RopeCling;
            }
            set {
                _RopeCling = value;
            }
        }

        /// <summary>
        /// Target of JumpEnd on StillinAir or Jump, JumpStart on AnimationComplete, Run on
        /// NotGrounded and RopeCling on GripRelease.
        /// </summary>
        public virtual JumpHang JumpHang
        {
            get {
                if ((object.ReferenceEquals(_JumpHang, null))) {
                    _JumpHang = new JumpHang();
                }
                return _JumpHang;
            }
            set {
                _JumpHang = value;
            }
        }
        
        /// <summary>
        /// Builds the graph one state at a time in a fixed pattern. For each state it creates each
        /// outgoing StateTransition, named after its trigger and holding source and target, and
        /// adds it to Transitions. It then pairs the transition with the shared trigger through
        /// AddTrigger, sets the state's StateMachine and appends the state to states. States are
        /// appended in the order JumpEnd, JumpStart, Idle, Run, Dead, JustGrounded, PlayEndAnim,
        /// RopeCling, JumpHang. Targets are fetched through the lazy properties, so a state used as
        /// a target before its own block is the same instance that block later wires.
        /// </summary>
        public override void Compose(List<State> states) {
            // The base step runs before any of this machine's states is appended to states.
            base.Compose(states);
            this.JumpEnd.StillinAir = new uFrame.MVVM.StateMachines.StateTransition("StillinAir", this.JumpEnd, this.JumpHang);
            this.Transitions.Add(this.JumpEnd.StillinAir);
            this.JumpEnd.Jump = new uFrame.MVVM.StateMachines.StateTransition("Jump", this.JumpEnd, this.JumpHang);
            this.Transitions.Add(this.JumpEnd.Jump);
            this.JumpEnd.Grip = new uFrame.MVVM.StateMachines.StateTransition("Grip", this.JumpEnd, this.RopeCling);
            this.Transitions.Add(this.JumpEnd.Grip);
            this.JumpEnd.Grounded = new uFrame.MVVM.StateMachines.StateTransition("Grounded", this.JumpEnd, this.JustGrounded);
            this.Transitions.Add(this.JumpEnd.Grounded);
            this.JumpEnd.LevelComplete = new uFrame.MVVM.StateMachines.StateTransition("LevelComplete", this.JumpEnd, this.PlayEndAnim);
            this.Transitions.Add(this.JumpEnd.LevelComplete);
            this.JumpEnd.JustDied = new uFrame.MVVM.StateMachines.StateTransition("JustDied", this.JumpEnd, this.Dead);
            this.Transitions.Add(this.JumpEnd.JustDied);
            // Each AddTrigger ties the machine-wide trigger to this state's own transition object;
            // a transition added to Transitions without this call has no trigger on the state tied
            // to it.
            this.JumpEnd.AddTrigger(this.StillinAir, this.JumpEnd.StillinAir);
            this.JumpEnd.AddTrigger(this.Jump, this.JumpEnd.Jump);
            this.JumpEnd.AddTrigger(this.Grip, this.JumpEnd.Grip);
            this.JumpEnd.AddTrigger(this.Grounded, this.JumpEnd.Grounded);
            this.JumpEnd.AddTrigger(this.LevelComplete, this.JumpEnd.LevelComplete);
            this.JumpEnd.AddTrigger(this.JustDied, this.JumpEnd.JustDied);
            // Every state's block ends by linking the state back to this machine and then
            // appending it to states.
            this.JumpEnd.StateMachine = this;
            states.Add(this.JumpEnd);
            // Worked path for a jump from rest: Idle, Jump to JumpStart, AnimationComplete to
            // JumpHang, Grounded to JumpEnd, Grounded again to JustGrounded, then Moving to Run or
            // Stop to Idle.
            this.JumpStart.AnimationComplete = new uFrame.MVVM.StateMachines.StateTransition("AnimationComplete", this.JumpStart, this.JumpHang);
            this.Transitions.Add(this.JumpStart.AnimationComplete);
            this.JumpStart.LevelComplete = new uFrame.MVVM.StateMachines.StateTransition("LevelComplete", this.JumpStart, this.PlayEndAnim);
            this.Transitions.Add(this.JumpStart.LevelComplete);
            this.JumpStart.Grip = new uFrame.MVVM.StateMachines.StateTransition("Grip", this.JumpStart, this.RopeCling);
            this.Transitions.Add(this.JumpStart.Grip);
            this.JumpStart.Grounded = new uFrame.MVVM.StateMachines.StateTransition("Grounded", this.JumpStart, this.JustGrounded);
            this.Transitions.Add(this.JumpStart.Grounded);
            this.JumpStart.JustDied = new uFrame.MVVM.StateMachines.StateTransition("JustDied", this.JumpStart, this.Dead);
            this.Transitions.Add(this.JumpStart.JustDied);
            this.JumpStart.AddTrigger(this.AnimationComplete, this.JumpStart.AnimationComplete);
            this.JumpStart.AddTrigger(this.LevelComplete, this.JumpStart.LevelComplete);
            this.JumpStart.AddTrigger(this.Grip, this.JumpStart.Grip);
            this.JumpStart.AddTrigger(this.Grounded, this.JumpStart.Grounded);
            this.JumpStart.AddTrigger(this.JustDied, this.JumpStart.JustDied);
            this.JumpStart.StateMachine = this;
            states.Add(this.JumpStart);
            // Idle treats Jump and NotGrounded alike, since both go to JumpStart.
            this.Idle.Moving = new uFrame.MVVM.StateMachines.StateTransition("Moving", this.Idle, this.Run);
            this.Transitions.Add(this.Idle.Moving);
            this.Idle.NotGrounded = new uFrame.MVVM.StateMachines.StateTransition("NotGrounded", this.Idle, this.JumpStart);
            this.Transitions.Add(this.Idle.NotGrounded);
            this.Idle.LevelComplete = new uFrame.MVVM.StateMachines.StateTransition("LevelComplete", this.Idle, this.PlayEndAnim);
            this.Transitions.Add(this.Idle.LevelComplete);
            this.Idle.Jump = new uFrame.MVVM.StateMachines.StateTransition("Jump", this.Idle, this.JumpStart);
            this.Transitions.Add(this.Idle.Jump);
            this.Idle.JustDied = new uFrame.MVVM.StateMachines.StateTransition("JustDied", this.Idle, this.Dead);
            this.Transitions.Add(this.Idle.JustDied);
            this.Idle.AddTrigger(this.Moving, this.Idle.Moving);
            this.Idle.AddTrigger(this.NotGrounded, this.Idle.NotGrounded);
            this.Idle.AddTrigger(this.LevelComplete, this.Idle.LevelComplete);
            this.Idle.AddTrigger(this.Jump, this.Idle.Jump);
            this.Idle.AddTrigger(this.JustDied, this.Idle.JustDied);
            this.Idle.StateMachine = this;
            states.Add(this.Idle);
            this.Run.LevelComplete = new uFrame.MVVM.StateMachines.StateTransition("LevelComplete", this.Run, this.PlayEndAnim);
            this.Transitions.Add(this.Run.LevelComplete);
            // Unlike Idle's, Run's NotGrounded goes straight to JumpHang, so a NotGrounded firing
            // while in Run skips JumpStart.
            this.Run.NotGrounded = new uFrame.MVVM.StateMachines.StateTransition("NotGrounded", this.Run, this.JumpHang);
            this.Transitions.Add(this.Run.NotGrounded);
            this.Run.Stop = new uFrame.MVVM.StateMachines.StateTransition("Stop", this.Run, this.Idle);
            this.Transitions.Add(this.Run.Stop);
            this.Run.Jump = new uFrame.MVVM.StateMachines.StateTransition("Jump", this.Run, this.JumpStart);
            this.Transitions.Add(this.Run.Jump);
            this.Run.JustDied = new uFrame.MVVM.StateMachines.StateTransition("JustDied", this.Run, this.Dead);
            this.Transitions.Add(this.Run.JustDied);
            this.Run.AddTrigger(this.LevelComplete, this.Run.LevelComplete);
            this.Run.AddTrigger(this.NotGrounded, this.Run.NotGrounded);
            this.Run.AddTrigger(this.Stop, this.Run.Stop);
            this.Run.AddTrigger(this.Jump, this.Run.Jump);
            this.Run.AddTrigger(this.JustDied, this.Run.JustDied);
            this.Run.StateMachine = this;
            states.Add(this.Run);
            // Dead gets only Revived, back to Idle; no other trigger is paired with this state.
            this.Dead.Revived = new uFrame.MVVM.StateMachines.StateTransition("Revived", this.Dead, this.Idle);
            this.Transitions.Add(this.Dead.Revived);
            this.Dead.AddTrigger(this.Revived, this.Dead.Revived);
            this.Dead.StateMachine = this;
            states.Add(this.Dead);
            // JustGrounded leaves only on Stop to Idle or Moving to Run.
            this.JustGrounded.Stop = new uFrame.MVVM.StateMachines.StateTransition("Stop", this.JustGrounded, this.Idle);
            this.Transitions.Add(this.JustGrounded.Stop);
            this.JustGrounded.Moving = new uFrame.MVVM.StateMachines.StateTransition("Moving", this.JustGrounded, this.Run);
            this.Transitions.Add(this.JustGrounded.Moving);
            this.JustGrounded.AddTrigger(this.Stop, this.JustGrounded.Stop);
            this.JustGrounded.AddTrigger(this.Moving, this.JustGrounded.Moving);
            this.JustGrounded.StateMachine = this;
            states.Add(this.JustGrounded);
            // PlayEndAnim is appended with no transitions or triggers, so the graph ends here.
            this.PlayEndAnim.StateMachine = this;
            states.Add(this.PlayEndAnim);
            // RopeCling's only exit is GripRelease to JumpHang, and JumpHang can return here on
            // Grip.
            this.RopeCling.GripRelease = new uFrame.MVVM.StateMachines.StateTransition("GripRelease", this.RopeCling, this.JumpHang);
            this.Transitions.Add(this.RopeCling.GripRelease);
            this.RopeCling.AddTrigger(this.GripRelease, this.RopeCling.GripRelease);
            this.RopeCling.StateMachine = this;
            states.Add(this.RopeCling);
            this.JumpHang.Grip = new uFrame.MVVM.StateMachines.StateTransition("Grip", this.JumpHang, this.RopeCling);
            this.Transitions.Add(this.JumpHang.Grip);
            this.JumpHang.JustDied = new uFrame.MVVM.StateMachines.StateTransition("JustDied", this.JumpHang, this.Dead);
            this.Transitions.Add(this.JumpHang.JustDied);
            this.JumpHang.LevelComplete = new uFrame.MVVM.StateMachines.StateTransition("LevelComplete", this.JumpHang, this.PlayEndAnim);
            this.Transitions.Add(this.JumpHang.LevelComplete);
            // Grounded from JumpHang goes to JumpEnd, not JustGrounded; JumpEnd's own Grounded
            // then leads to JustGrounded.
            this.JumpHang.Grounded = new uFrame.MVVM.StateMachines.StateTransition("Grounded", this.JumpHang, this.JumpEnd);
            this.Transitions.Add(this.JumpHang.Grounded);
            this.JumpHang.AddTrigger(this.Grip, this.JumpHang.Grip);
            this.JumpHang.AddTrigger(this.JustDied, this.JumpHang.JustDied);
            this.JumpHang.AddTrigger(this.LevelComplete, this.JumpHang.LevelComplete);
            this.JumpHang.AddTrigger(this.Grounded, this.JumpHang.Grounded);
            this.JumpHang.StateMachine = this;
            states.Add(this.JumpHang);
        }
    }
}
