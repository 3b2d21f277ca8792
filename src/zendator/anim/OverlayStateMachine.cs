/*
 * Defines a four-state overlay machine that starts in WaitForTrigger, together with the state
 * classes it wires up. OverlayLook or OverlayHappy moves WaitForTrigger into WaitForLook or
 * WaitForHappy. From either of those, OverlayTime leads to PlayAnimation and Cancel returns to
 * WaitForTrigger, while AnimationExecuted brings PlayAnimation back to WaitForTrigger. The
 * machine's properties create triggers and states lazily, and they are linked only when Compose
 * runs. The state classes hold their outgoing transitions and expose methods that fire them.
 */
using System.Collections.Generic;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.StateMachines;
using uFrame.Attributes;
using uFrame.IOC;
using zendator.anim;

namespace zendator.anim {
    public class OverlayStateMachine : uFrame.MVVM.StateMachines.StateMachine {
        
        /// <summary>
        /// Trigger fields behind the lazy properties below. Each stays null until its property is
        /// first read.
        /// </summary>
        private uFrame.MVVM.StateMachines.StateMachineTrigger _OverlayLook;
        
        private uFrame.MVVM.StateMachines.StateMachineTrigger _Cancel;
        
        private uFrame.MVVM.StateMachines.StateMachineTrigger _AnimationExecuted;
        
        private uFrame.MVVM.StateMachines.StateMachineTrigger _OverlayHappy;
        
        private uFrame.MVVM.StateMachines.StateMachineTrigger _OverlayTime;
        
        /// <summary>
        /// State fields behind the lazy state properties. Compose reads each of those properties,
        /// so all four states exist once it has run.
        /// </summary>
        private PlayAnimation _PlayAnimation;
        
        private WaitForTrigger _WaitForTrigger;
        
        private WaitForHappy _WaitForHappy;
        
        private WaitForLook _WaitForLook;
        
        /// <summary>
        /// Binds the machine to view model vm and the property named propertyName by handing both
        /// to the base.
        /// </summary>
        public OverlayStateMachine(uFrame.MVVM.ViewModels.ViewModel vm, string propertyName) : 
                base(vm, propertyName) {
        }
        
        /// <summary>
        /// Builds a machine with no view model attached, passing null to the base.
        /// </summary>
        public OverlayStateMachine() : 
                base(null, string.Empty) {
        }
        
        /// <summary>
        /// Returns the WaitForTrigger property, which is the same instance Compose wires unless the
        /// property is replaced afterwards.
        /// </summary>
        public override uFrame.MVVM.StateMachines.State StartState {
            get {
                return this.WaitForTrigger;
            }
        }
        
        /// <summary>
        /// Created on first read with this machine as owner and a name matching the property. A
        /// trigger swapped in through the setter only reaches the wiring if assigned before
        /// Compose, because Compose reads the property when it calls AddTrigger.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger OverlayLook {
            get {
                if ((this._OverlayLook == null)) {
                    this._OverlayLook = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "OverlayLook");
                }
                return _OverlayLook;
            }
            set {
                _OverlayLook = value;
            }
        }
        
        /// <summary>
        /// One shared trigger. Compose adds this same object to both WaitForHappy and WaitForLook,
        /// pairing it in each with a separate transition back to WaitForTrigger.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger Cancel {
            get {
                if ((this._Cancel == null)) {
                    this._Cancel = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "Cancel");
                }
                return _Cancel;
            }
            set {
                _Cancel = value;
            }
        }
        
        /// <summary>
        /// Registered only on PlayAnimation, where it is paired with the transition back to
        /// WaitForTrigger.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger AnimationExecuted {
            get {
                if ((this._AnimationExecuted == null)) {
                    this._AnimationExecuted = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "AnimationExecuted");
                }
                return _AnimationExecuted;
            }
            set {
                _AnimationExecuted = value;
            }
        }
        
        /// <summary>
        /// Registered only on WaitForTrigger, paired with the transition into WaitForHappy.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger OverlayHappy {
            get {
                if ((this._OverlayHappy == null)) {
                    this._OverlayHappy = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "OverlayHappy");
                }
                return _OverlayHappy;
            }
            set {
                _OverlayHappy = value;
            }
        }
        
        /// <summary>
        /// Shared like Cancel. Both waiting states hold it, and each pairs it with its own
        /// transition into PlayAnimation.
        /// </summary>
        public virtual uFrame.MVVM.StateMachines.StateMachineTrigger OverlayTime {
            get {
                if ((this._OverlayTime == null)) {
                    this._OverlayTime = new uFrame.MVVM.StateMachines.StateMachineTrigger(this, "OverlayTime");
                }
                return _OverlayTime;
            }
            set {
                _OverlayTime = value;
            }
        }
        
        /// <summary>
        /// State properties follow the same lazy pattern. A state gets its StateMachine
        /// back-pointer and its transitions only from Compose, so one swapped in after Compose is
        /// left unwired.
        /// </summary>
        public virtual PlayAnimation PlayAnimation {
            get {
                if ((this._PlayAnimation == null)) {
                    this._PlayAnimation = new PlayAnimation();
                }
                return _PlayAnimation;
            }
            set {
                _PlayAnimation = value;
            }
        }
        
        public virtual WaitForTrigger WaitForTrigger {
            get {
                if ((this._WaitForTrigger == null)) {
                    this._WaitForTrigger = new WaitForTrigger();
                }
                return _WaitForTrigger;
            }
            set {
                _WaitForTrigger = value;
            }
        }
        
        public virtual WaitForHappy WaitForHappy {
            get {
                if ((this._WaitForHappy == null)) {
                    this._WaitForHappy = new WaitForHappy();
                }
                return _WaitForHappy;
            }
            set {
                _WaitForHappy = value;
            }
        }
        
        public virtual WaitForLook WaitForLook {
            get {
                if ((this._WaitForLook == null)) {
                    this._WaitForLook = new WaitForLook();
                }
                return _WaitForLook;
            }
            set {
                _WaitForLook = value;
            }
        }
        
        /// <summary>
        /// Runs the base first. Then, for each state in turn, it creates the outgoing
        /// StateTransition objects (name, source, target) and stores them on the state. It adds
        /// them to Transitions, pairs each with its trigger through AddTrigger, points the state
        /// back at this machine and appends the state to states. Every call builds fresh
        /// transitions, so a second call appends a second set to Transitions and states.
        /// </summary>
        public override void Compose(List<uFrame.MVVM.StateMachines.State> states) {
            base.Compose(states);
            // PlayAnimation has a single exit: AnimationExecuted returns to WaitForTrigger.
            this.PlayAnimation.AnimationExecuted = new uFrame.MVVM.StateMachines.StateTransition("AnimationExecuted", this.PlayAnimation, this.WaitForTrigger);
            Transitions.Add(this.PlayAnimation.AnimationExecuted);
            this.PlayAnimation.AddTrigger(AnimationExecuted, this.PlayAnimation.AnimationExecuted);
            this.PlayAnimation.StateMachine = this;
            states.Add(this.PlayAnimation);
            // WaitForTrigger branches two ways: OverlayLook goes to WaitForLook and OverlayHappy
            // goes to WaitForHappy.
            this.WaitForTrigger.OverlayLook = new uFrame.MVVM.StateMachines.StateTransition("OverlayLook", this.WaitForTrigger, this.WaitForLook);
            Transitions.Add(this.WaitForTrigger.OverlayLook);
            this.WaitForTrigger.OverlayHappy = new uFrame.MVVM.StateMachines.StateTransition("OverlayHappy", this.WaitForTrigger, this.WaitForHappy);
            Transitions.Add(this.WaitForTrigger.OverlayHappy);
            this.WaitForTrigger.AddTrigger(OverlayLook, this.WaitForTrigger.OverlayLook);
            this.WaitForTrigger.AddTrigger(OverlayHappy, this.WaitForTrigger.OverlayHappy);
            this.WaitForTrigger.StateMachine = this;
            states.Add(this.WaitForTrigger);
            // WaitForHappy either cancels back to WaitForTrigger or moves on to PlayAnimation on
            // OverlayTime.
            this.WaitForHappy.Cancel = new uFrame.MVVM.StateMachines.StateTransition("Cancel", this.WaitForHappy, this.WaitForTrigger);
            Transitions.Add(this.WaitForHappy.Cancel);
            this.WaitForHappy.OverlayTime = new uFrame.MVVM.StateMachines.StateTransition("OverlayTime", this.WaitForHappy, this.PlayAnimation);
            Transitions.Add(this.WaitForHappy.OverlayTime);
            this.WaitForHappy.AddTrigger(Cancel, this.WaitForHappy.Cancel);
            this.WaitForHappy.AddTrigger(OverlayTime, this.WaitForHappy.OverlayTime);
            this.WaitForHappy.StateMachine = this;
            states.Add(this.WaitForHappy);
            // WaitForLook mirrors WaitForHappy, with the same two triggers leading to the same two
            // targets. Only the order of creation differs.
            this.WaitForLook.OverlayTime = new uFrame.MVVM.StateMachines.StateTransition("OverlayTime", this.WaitForLook, this.PlayAnimation);
            Transitions.Add(this.WaitForLook.OverlayTime);
            this.WaitForLook.Cancel = new uFrame.MVVM.StateMachines.StateTransition("Cancel", this.WaitForLook, this.WaitForTrigger);
            Transitions.Add(this.WaitForLook.Cancel);
            this.WaitForLook.AddTrigger(OverlayTime, this.WaitForLook.OverlayTime);
            this.WaitForLook.AddTrigger(Cancel, this.WaitForLook.Cancel);
            this.WaitForLook.StateMachine = this;
            states.Add(this.WaitForLook);
        }
        
    }
    
    /// <summary>
    /// Waiting state entered from WaitForTrigger through OverlayLook. Its transition properties
    /// stay null until OverlayStateMachine.Compose assigns them.
    /// </summary>
    public class WaitForLook : uFrame.MVVM.StateMachines.State {
        
        private uFrame.MVVM.StateMachines.StateTransition _OverlayTime;
        
        private uFrame.MVVM.StateMachines.StateTransition _Cancel;
        
        public WaitForLook() {
        }
        
        public uFrame.MVVM.StateMachines.StateTransition OverlayTime {
            get {
                return this._OverlayTime;
            }
            set {
                this._OverlayTime = value;
            }
        }
        
        public uFrame.MVVM.StateMachines.StateTransition Cancel {
            get {
                return this._Cancel;
            }
            set {
                this._Cancel = value;
            }
        }
        
        /// <summary>
        /// Fixed label for the state, identical to the class name.
        /// </summary>
        public override string Name {
            get {
                return "WaitForLook";
            }
        }
        
        /// <summary>
        /// Fires the transition into PlayAnimation. The property is passed on unchecked, so this
        /// relies on Compose having run.
        /// </summary>
        public virtual void OverlayTimeTransition() {
            this.Transition(this.OverlayTime);
        }
        
        /// <summary>
        /// Fires the transition back to WaitForTrigger, which ends the wait without playing
        /// anything.
        /// </summary>
        public virtual void CancelTransition() {
            this.Transition(this.Cancel);
        }
    }
    
    /// <summary>
    /// Start state of the machine. Both of its exits lead into a waiting state, and only Cancel or
    /// AnimationExecuted lead back here.
    /// </summary>
    public class WaitForTrigger : uFrame.MVVM.StateMachines.State {
        
        private uFrame.MVVM.StateMachines.StateTransition _OverlayLook;
        
        private uFrame.MVVM.StateMachines.StateTransition _OverlayHappy;
        
        public WaitForTrigger() {
        }
        
        public uFrame.MVVM.StateMachines.StateTransition OverlayLook {
            get {
                return this._OverlayLook;
            }
            set {
                this._OverlayLook = value;
            }
        }
        
        public uFrame.MVVM.StateMachines.StateTransition OverlayHappy {
            get {
                return this._OverlayHappy;
            }
            set {
                this._OverlayHappy = value;
            }
        }
        
        public override string Name {
            get {
                return "WaitForTrigger";
            }
        }
        
        /// <summary>
        /// Moves to WaitForLook through the transition Compose stored. Before Compose that property
        /// is still null.
        /// </summary>
        public virtual void OverlayLookTransition() {
            this.Transition(this.OverlayLook);
        }
        
        /// <summary>
        /// Moves to WaitForHappy through the transition Compose stored.
        /// </summary>
        public virtual void OverlayHappyTransition() {
            this.Transition(this.OverlayHappy);
        }
    }
    
    /// <summary>
    /// Waiting state entered from WaitForTrigger through OverlayHappy. It has the same two exits as
    /// WaitForLook, and both are assigned by Compose.
    /// </summary>
    public class WaitForHappy : uFrame.MVVM.StateMachines.State {
        
        private uFrame.MVVM.StateMachines.StateTransition _Cancel;
        
        private uFrame.MVVM.StateMachines.StateTransition _OverlayTime;
        
        public WaitForHappy() {
        }
        
        public uFrame.MVVM.StateMachines.StateTransition Cancel {
            get {
                return this._Cancel;
            }
            set {
                this._Cancel = value;
            }
        }
        
        public uFrame.MVVM.StateMachines.StateTransition OverlayTime {
            get {
                return this._OverlayTime;
            }
            set {
                this._OverlayTime = value;
            }
        }
        
        public override string Name {
            get {
                return "WaitForHappy";
            }
        }
        
        /// <summary>
        /// Returns to WaitForTrigger through the Cancel transition.
        /// </summary>
        public virtual void CancelTransition() {
            this.Transition(this.Cancel);
        }
        
        /// <summary>
        /// Advances to PlayAnimation through the OverlayTime transition.
        /// </summary>
        public virtual void OverlayTimeTransition() {
            this.Transition(this.OverlayTime);
        }
    }
    
    /// <summary>
    /// Reached only through OverlayTime from one of the two waiting states. Its single transition
    /// back to WaitForTrigger closes the loop.
    /// </summary>
    public class PlayAnimation : uFrame.MVVM.StateMachines.State {
        
        private uFrame.MVVM.StateMachines.StateTransition _AnimationExecuted;
        
        public PlayAnimation() {
        }
        
        public uFrame.MVVM.StateMachines.StateTransition AnimationExecuted {
            get {
                return this._AnimationExecuted;
            }
            set {
                this._AnimationExecuted = value;
            }
        }
        
        public override string Name {
            get {
                return "PlayAnimation";
            }
        }
        
        /// <summary>
        /// Leaves PlayAnimation for WaitForTrigger. Like the other helpers, it depends on Compose
        /// having set the transition.
        /// </summary>
        public virtual void AnimationExecutedTransition() {
            this.Transition(this.AnimationExecuted);
        }
    }
}
