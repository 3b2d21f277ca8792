/*
 * Connects a character's animation logic to two uFrame state machines: one for the main movement
 * states (Control) and one for overlay animations (Overlay). Bind creates every signal, observable
 * property and state machine, then wires them in two ways. Signals raised through the Execute
 * methods become trigger pulses on either machine. Four computed booleans are derived from
 * isGrounded and xSpeed and registered as computers on the Grounded, Moving, Stop and NotGrounded
 * transitions. Read and Write save and restore the two machines' current state names and the three
 * plain values, and the derived class supplies the real grounded and speed checks.
 */
namespace zendator.anim
{
    using System.Linq;
    using UniRx;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.StateMachines;
    using uFrame.MVVM.ViewModels;
    
    
    /// <summary>
    /// Holds every field, the wiring and the serialization; its four Compute methods return false
    /// until the derived class overrides them. None of the backing fields is assigned in the
    /// constructor, so every wrapper property and Execute method needs Bind to have run first.
    /// </summary>
    public class CharacterControlViewModelBase : ViewModel
    {
        
        /// <summary>
        /// Subscriptions made by ToComputed for the four computed properties. The Reset methods
        /// keep them so that a later reset can dispose the old computation before it starts a new
        /// one.
        /// </summary>
        private System.IDisposable _ComputeGroundedDisposable;
        
        private System.IDisposable _IsMovingDisposable;
        
        private System.IDisposable _IsStoppedDisposable;
        
        private System.IDisposable _NotGroundedDisposable;
        
        /// <summary>
        /// The state-machine properties. The Control and Overlay wrappers below read and write
        /// their Value, which is the current State.
        /// </summary>
        private CharacterAnimationFSM _ControlProperty;
        
        private OverlayStateMachine _OverlayProperty;
        
        /// <summary>
        /// Computed booleans. Their values come from the Compute methods and are recalculated when
        /// a property in the matching Get...Dependents list changes.
        /// </summary>
        private P<bool> _ComputeGroundedProperty;
        
        private P<bool> _IsMovingProperty;
        
        private P<bool> _IsStoppedProperty;
        
        private P<bool> _NotGroundedProperty;
        
        /// <summary>
        /// Plain inputs that the computed properties read. They are serialized in Read and Write;
        /// the computed ones are not.
        /// </summary>
        private P<float> _timeSinceGroundedProperty;
        
        private P<bool> _isGroundedProperty;
        
        private P<float> _xSpeedProperty;
        
        /// <summary>
        /// One signal per command. Each Execute method pushes a command object into its signal, and
        /// the subscriptions set up in Bind turn that into a state-machine trigger.
        /// </summary>
        private Signal<PlayRequestCommand> _PlayRequest;
        
        private Signal<LevelDoneCommand> _LevelDone;
        
        private Signal<CancelOverlayCommand> _CancelOverlay;
        
        private Signal<OverlayTimeElapsedCommand> _OverlayTimeElapsed;
        
        private Signal<GrippedRopeCommand> _GrippedRope;
        
        private Signal<JumpPressedCommand> _JumpPressed;
        
        private Signal<PreHappyCommand> _PreHappy;
        
        private Signal<RespawnedCommand> _Respawned;
        
        private Signal<inAirCommand> _inAir;
        
        private Signal<GripReleasedCommand> _GripReleased;
        
        private Signal<PlayingAnimationCompleteCommand> _PlayingAnimationComplete;
        
        private Signal<PreGroundCommand> _PreGround;
        
        private Signal<PreLookCommand> _PreLook;
        
        private Signal<DiedCommand> _Died;
        
        /// <summary>
        /// The constructor only passes the aggregator on; all members stay null until Bind.
        /// </summary>
        public CharacterControlViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        public virtual CharacterAnimationFSM ControlProperty
        {
            get
            {
                return this._ControlProperty;
            }
            set
            {
                this._ControlProperty = value;
            }
        }
        
        public virtual OverlayStateMachine OverlayProperty
        {
            get
            {
                return this._OverlayProperty;
            }
            set
            {
                this._OverlayProperty = value;
            }
        }
        
        /// <summary>
        /// Dereferences ControlProperty with no null check, so any use before Bind throws
        /// NullReferenceException. The same holds for Overlay and for each bool and float wrapper
        /// below.
        /// </summary>
        public virtual State Control
        {
            get
            {
                return this.ControlProperty.Value;
            }
            set
            {
                this.ControlProperty.Value = value;
            }
        }
        
        public virtual State Overlay
        {
            get
            {
                return this.OverlayProperty.Value;
            }
            set
            {
                this.OverlayProperty.Value = value;
            }
        }
        
        public virtual P<bool> ComputeGroundedProperty
        {
            get
            {
                return this._ComputeGroundedProperty;
            }
            set
            {
                this._ComputeGroundedProperty = value;
            }
        }
        
        public virtual P<bool> IsMovingProperty
        {
            get
            {
                return this._IsMovingProperty;
            }
            set
            {
                this._IsMovingProperty = value;
            }
        }
        
        public virtual P<bool> IsStoppedProperty
        {
            get
            {
                return this._IsStoppedProperty;
            }
            set
            {
                this._IsStoppedProperty = value;
            }
        }
        
        public virtual P<bool> NotGroundedProperty
        {
            get
            {
                return this._NotGroundedProperty;
            }
            set
            {
                this._NotGroundedProperty = value;
            }
        }
        
        public virtual P<float> timeSinceGroundedProperty
        {
            get
            {
                return this._timeSinceGroundedProperty;
            }
            set
            {
                this._timeSinceGroundedProperty = value;
            }
        }
        
        public virtual P<bool> isGroundedProperty
        {
            get
            {
                return this._isGroundedProperty;
            }
            set
            {
                this._isGroundedProperty = value;
            }
        }
        
        public virtual P<float> xSpeedProperty
        {
            get
            {
                return this._xSpeedProperty;
            }
            set
            {
                this._xSpeedProperty = value;
            }
        }
        
        /// <summary>
        /// Reading this returns whatever ComputeComputeGrounded produced at the last recomputation,
        /// not a fresh evaluation.
        /// </summary>
        public virtual bool ComputeGrounded
        {
            get
            {
                return this.ComputeGroundedProperty.Value;
            }
            set
            {
                this.ComputeGroundedProperty.Value = value;
            }
        }
        
        public virtual bool IsMoving
        {
            get
            {
                return this.IsMovingProperty.Value;
            }
            set
            {
                this.IsMovingProperty.Value = value;
            }
        }
        
        public virtual bool IsStopped
        {
            get
            {
                return this.IsStoppedProperty.Value;
            }
            set
            {
                this.IsStoppedProperty.Value = value;
            }
        }
        
        public virtual bool NotGrounded
        {
            get
            {
                return this.NotGroundedProperty.Value;
            }
            set
            {
                this.NotGroundedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Written by ComputeComputeGrounded as a side effect when isGrounded is true, so it is
        /// both an input to that computation and changed by it.
        /// </summary>
        public virtual float timeSinceGrounded
        {
            get
            {
                return this.timeSinceGroundedProperty.Value;
            }
            set
            {
                this.timeSinceGroundedProperty.Value = value;
            }
        }
        
        public virtual bool isGrounded
        {
            get
            {
                return this.isGroundedProperty.Value;
            }
            set
            {
                this.isGroundedProperty.Value = value;
            }
        }
        
        public virtual float xSpeed
        {
            get
            {
                return this.xSpeedProperty.Value;
            }
            set
            {
                this.xSpeedProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Unlike the other signals, PlayRequest carries an AnimaitonPlayRequest argument, and Bind
        /// links it to no state-machine trigger.
        /// </summary>
        public virtual Signal<PlayRequestCommand> PlayRequest
        {
            get
            {
                return this._PlayRequest;
            }
            set
            {
                this._PlayRequest = value;
            }
        }
        
        public virtual Signal<LevelDoneCommand> LevelDone
        {
            get
            {
                return this._LevelDone;
            }
            set
            {
                this._LevelDone = value;
            }
        }
        
        public virtual Signal<CancelOverlayCommand> CancelOverlay
        {
            get
            {
                return this._CancelOverlay;
            }
            set
            {
                this._CancelOverlay = value;
            }
        }
        
        public virtual Signal<OverlayTimeElapsedCommand> OverlayTimeElapsed
        {
            get
            {
                return this._OverlayTimeElapsed;
            }
            set
            {
                this._OverlayTimeElapsed = value;
            }
        }
        
        public virtual Signal<GrippedRopeCommand> GrippedRope
        {
            get
            {
                return this._GrippedRope;
            }
            set
            {
                this._GrippedRope = value;
            }
        }
        
        public virtual Signal<JumpPressedCommand> JumpPressed
        {
            get
            {
                return this._JumpPressed;
            }
            set
            {
                this._JumpPressed = value;
            }
        }
        
        public virtual Signal<PreHappyCommand> PreHappy
        {
            get
            {
                return this._PreHappy;
            }
            set
            {
                this._PreHappy = value;
            }
        }
        
        public virtual Signal<RespawnedCommand> Respawned
        {
            get
            {
                return this._Respawned;
            }
            set
            {
                this._Respawned = value;
            }
        }
        
        public virtual Signal<inAirCommand> inAir
        {
            get
            {
                return this._inAir;
            }
            set
            {
                this._inAir = value;
            }
        }
        
        public virtual Signal<GripReleasedCommand> GripReleased
        {
            get
            {
                return this._GripReleased;
            }
            set
            {
                this._GripReleased = value;
            }
        }
        
        public virtual Signal<PlayingAnimationCompleteCommand> PlayingAnimationComplete
        {
            get
            {
                return this._PlayingAnimationComplete;
            }
            set
            {
                this._PlayingAnimationComplete = value;
            }
        }
        
        public virtual Signal<PreGroundCommand> PreGround
        {
            get
            {
                return this._PreGround;
            }
            set
            {
                this._PreGround = value;
            }
        }
        
        public virtual Signal<PreLookCommand> PreLook
        {
            get
            {
                return this._PreLook;
            }
            set
            {
                this._PreLook = value;
            }
        }
        
        public virtual Signal<DiedCommand> Died
        {
            get
            {
                return this._Died;
            }
            set
            {
                this._Died = value;
            }
        }
        
        /// <summary>
        /// The order of steps matters. Signals must exist before Subscribe is called on them. The
        /// plain properties xSpeed and isGrounded must exist before the Reset calls, because the
        /// dependents lists yield them. The state machines must exist before AddComputer uses their
        /// transitions.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            // Each signal gets this view model as owner; its fields are replaced on every Bind
            // call.
            this.PlayRequest = new Signal<PlayRequestCommand>(this);
            this.LevelDone = new Signal<LevelDoneCommand>(this);
            this.CancelOverlay = new Signal<CancelOverlayCommand>(this);
            this.OverlayTimeElapsed = new Signal<OverlayTimeElapsedCommand>(this);
            this.GrippedRope = new Signal<GrippedRopeCommand>(this);
            this.JumpPressed = new Signal<JumpPressedCommand>(this);
            this.PreHappy = new Signal<PreHappyCommand>(this);
            this.Respawned = new Signal<RespawnedCommand>(this);
            this.inAir = new Signal<inAirCommand>(this);
            this.GripReleased = new Signal<GripReleasedCommand>(this);
            this.PlayingAnimationComplete = new Signal<PlayingAnimationCompleteCommand>(this);
            this.PreGround = new Signal<PreGroundCommand>(this);
            this.PreLook = new Signal<PreLookCommand>(this);
            this.Died = new Signal<DiedCommand>(this);
            // The string given to each P is the property name used by the uFrame binding layer. It
            // matches the name of the wrapper property.
            this._ComputeGroundedProperty = new P<bool>(this, "ComputeGrounded");
            this._IsMovingProperty = new P<bool>(this, "IsMoving");
            this._IsStoppedProperty = new P<bool>(this, "IsStopped");
            this._NotGroundedProperty = new P<bool>(this, "NotGrounded");
            this._timeSinceGroundedProperty = new P<float>(this, "timeSinceGrounded");
            this._isGroundedProperty = new P<bool>(this, "isGrounded");
            this._xSpeedProperty = new P<float>(this, "xSpeed");
            // The names "Control" and "Overlay" are also the keys used in Read and Write.
            this._ControlProperty = new CharacterAnimationFSM(this, "Control");
            this._OverlayProperty = new OverlayStateMachine(this, "Overlay");
            // Starts the four computations. Each Reset disposes any earlier subscription first, so
            // calling Bind or a Reset again does not stack duplicate computations.
            this.ResetComputeGrounded();
            this.ResetIsMoving();
            this.ResetIsStopped();
            this.ResetNotGrounded();
            // Makes each computed property drive a transition on the Control machine, so, for
            // example, the Moving transition follows IsMoving, which is true when xSpeed > 0.1.
            this.ControlProperty.Grounded.AddComputer(this.ComputeGroundedProperty);
            this.ControlProperty.Moving.AddComputer(this.IsMovingProperty);
            this.ControlProperty.Stop.AddComputer(this.IsStoppedProperty);
            this.ControlProperty.NotGrounded.AddComputer(this.NotGroundedProperty);
            // Each command is reduced to a bare OnNext(true) pulse on a trigger; the command
            // object itself is discarded.
            this.LevelDone.Subscribe((_) => this.ControlProperty.LevelComplete.OnNext(true));
            this.CancelOverlay.Subscribe((_) => this.OverlayProperty.Cancel.OnNext(true));
            this.OverlayTimeElapsed.Subscribe((_) => this.OverlayProperty.AnimationExecuted.OnNext(true));
            // OverlayTimeElapsed pulses both overlay triggers: a wait state answers OverlayTime,
            // PlayAnimation answers AnimationExecuted.
            this.OverlayTimeElapsed.Subscribe((_) => this.OverlayProperty.OverlayTime.OnNext(true));
            this.GrippedRope.Subscribe((_) => this.ControlProperty.Grip.OnNext(true));
            // JumpPressed and GripReleased both pulse the same GripRelease trigger, so either one
            // ends a rope grip.
            this.JumpPressed.Subscribe((_) => this.ControlProperty.GripRelease.OnNext(true));
            this.PreHappy.Subscribe((_) => this.OverlayProperty.OverlayHappy.OnNext(true));
            this.Respawned.Subscribe((_) => this.ControlProperty.Revived.OnNext(true));
            this.inAir.Subscribe((_) => this.ControlProperty.StillinAir.OnNext(true));
            this.GripReleased.Subscribe((_) => this.ControlProperty.GripRelease.OnNext(true));
            this.PlayingAnimationComplete.Subscribe((_) => this.ControlProperty.AnimationComplete.OnNext(true));
            // Pulses the Grounded transition directly, next to the computer registered on that
            // transition by AddComputer above.
            this.PreGround.Subscribe((_) => this.ControlProperty.Grounded.OnNext(true));
            this.PreLook.Subscribe((_) => this.OverlayProperty.OverlayLook.OnNext(true));
            this.Died.Subscribe((_) => this.ControlProperty.JustDied.OnNext(true));
        }
        
        /// <summary>
        /// Wraps the argument in a PlayRequestCommand and sends it through the PlayRequest signal.
        /// The same pattern applies to every Execute method below, the others with an empty
        /// command.
        /// </summary>
        public virtual void ExecutePlayRequest(AnimaitonPlayRequest argument)
        {
            this.PlayRequest.OnNext(new PlayRequestCommand {
                    Argument = argument});
        }
        
        /// <summary>
        /// Reaches the Control machine's LevelComplete trigger through the LevelDone subscription
        /// made in Bind.
        /// </summary>
        public virtual void ExecuteLevelDone()
        {
            this.LevelDone.OnNext(new LevelDoneCommand {
                    });
        }
        
        public virtual void ExecuteCancelOverlay()
        {
            this.CancelOverlay.OnNext(new CancelOverlayCommand {
                    });
        }
        
        /// <summary>
        /// Through the two subscriptions in Bind, a single call pulses both AnimationExecuted and
        /// OverlayTime on the Overlay machine.
        /// </summary>
        public virtual void ExecuteOverlayTimeElapsed()
        {
            this.OverlayTimeElapsed.OnNext(new OverlayTimeElapsedCommand {
                    });
        }
        
        public virtual void ExecuteGrippedRope()
        {
            this.GrippedRope.OnNext(new GrippedRopeCommand {
                    });
        }
        
        public virtual void ExecuteJumpPressed()
        {
            this.JumpPressed.OnNext(new JumpPressedCommand {
                    });
        }
        
        public virtual void ExecutePreHappy()
        {
            this.PreHappy.OnNext(new PreHappyCommand {
                    });
        }
        
        public virtual void ExecuteRespawned()
        {
            this.Respawned.OnNext(new RespawnedCommand {
                    });
        }
        
        public virtual void ExecuteinAir()
        {
            this.inAir.OnNext(new inAirCommand {
                    });
        }
        
        public virtual void ExecuteGripReleased()
        {
            this.GripReleased.OnNext(new GripReleasedCommand {
                    });
        }
        
        public virtual void ExecutePlayingAnimationComplete()
        {
            this.PlayingAnimationComplete.OnNext(new PlayingAnimationCompleteCommand {
                    });
        }
        
        public virtual void ExecutePreGround()
        {
            this.PreGround.OnNext(new PreGroundCommand {
                    });
        }
        
        public virtual void ExecutePreLook()
        {
            this.PreLook.OnNext(new PreLookCommand {
                    });
        }
        
        public virtual void ExecuteDied()
        {
            this.Died.OnNext(new DiedCommand {
                    });
        }
        
        /// <summary>
        /// Reads keys in the same order and with the same names that Write stores them. The
        /// computed properties are not read; they recompute from the restored isGrounded and
        /// xSpeed.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            // Restores the machine by state name through SetState, writing through the private
            // field rather than the Control wrapper.
            this._ControlProperty.SetState(stream.DeserializeString("Control"));
            this.timeSinceGrounded = stream.DeserializeFloat("timeSinceGrounded");
            this.isGrounded = stream.DeserializeBool("isGrounded");
            this.xSpeed = stream.DeserializeFloat("xSpeed");
            this._OverlayProperty.SetState(stream.DeserializeString("Overlay"));
        }
        
        /// <summary>
        /// Saves the two machines as the Name of their current State, so a renamed state no longer
        /// matches a value saved before the rename.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeString("Control", this.Control.Name);
            stream.SerializeFloat("timeSinceGrounded", this.timeSinceGrounded);
            stream.SerializeBool("isGrounded", this.isGrounded);
            stream.SerializeFloat("xSpeed", this.xSpeed);
            stream.SerializeString("Overlay", this.Overlay.Name);
        }
        
        /// <summary>
        /// Registers every signal with uFrame under its name and parameter type; only PlayRequest
        /// declares a real argument type, and the rest use typeof(void).
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("PlayRequest", this.PlayRequest) { ParameterType = typeof(AnimaitonPlayRequest) });
            list.Add(new ViewModelCommandInfo("LevelDone", this.LevelDone) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("CancelOverlay", this.CancelOverlay) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("OverlayTimeElapsed", this.OverlayTimeElapsed) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("GrippedRope", this.GrippedRope) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("JumpPressed", this.JumpPressed) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("PreHappy", this.PreHappy) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("Respawned", this.Respawned) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("inAir", this.inAir) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("GripReleased", this.GripReleased) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("PlayingAnimationComplete", this.PlayingAnimationComplete) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("PreGround", this.PreGround) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("PreLook", this.PreLook) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("Died", this.Died) { ParameterType = typeof(void) });
        }
        
        /// <summary>
        /// The final constructor flag is true for the four computed properties only and false for
        /// the two machines and the three plain values.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._ComputeGroundedProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._IsMovingProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._IsStoppedProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._NotGroundedProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._ControlProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._timeSinceGroundedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._isGroundedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._xSpeedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._OverlayProperty, false, false, false, false));
        }
        
        /// <summary>
        /// Lists the properties whose changes make ComputeGrounded recompute. Only
        /// isGroundedProperty is listed, so a change to timeSinceGrounded alone is not one of the
        /// listed triggers.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetComputeGroundedDependents()
        {
            yield return this.isGroundedProperty;
            yield break;
        }
        
        /// <summary>
        /// IsMoving and IsStopped both depend on xSpeedProperty alone, and NotGrounded on
        /// isGroundedProperty alone.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetIsMovingDependents()
        {
            yield return this.xSpeedProperty;
            yield break;
        }
        
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetIsStoppedDependents()
        {
            yield return this.xSpeedProperty;
            yield break;
        }
        
        public virtual System.Collections.Generic.IEnumerable<uFrame.MVVM.ViewModels.IObservableProperty> GetNotGroundedDependents()
        {
            yield return this.isGroundedProperty;
            yield break;
        }
        
        /// <summary>
        /// Rebuilds the ComputeGrounded computation. The ToComputed result is tied to this view
        /// model with DisposeWith and is also kept in the field so that a later reset can end it.
        /// </summary>
        public virtual void ResetComputeGrounded()
        {
            if ((this._ComputeGroundedDisposable != null))
            {
                this._ComputeGroundedDisposable.Dispose();
            }
            // GetComputeGroundedDependents is enumerated again on each reset, so an override that
            // changes the list takes effect on the next reset.
            this._ComputeGroundedDisposable = this._ComputeGroundedProperty.ToComputed(this.ComputeComputeGrounded, this.GetComputeGroundedDependents().ToArray()).DisposeWith(this);
        }
        
        public virtual void ResetIsMoving()
        {
            if ((this._IsMovingDisposable != null))
            {
                this._IsMovingDisposable.Dispose();
            }
            this._IsMovingDisposable = this._IsMovingProperty.ToComputed(this.ComputeIsMoving, this.GetIsMovingDependents().ToArray()).DisposeWith(this);
        }
        
        public virtual void ResetIsStopped()
        {
            if ((this._IsStoppedDisposable != null))
            {
                this._IsStoppedDisposable.Dispose();
            }
            this._IsStoppedDisposable = this._IsStoppedProperty.ToComputed(this.ComputeIsStopped, this.GetIsStoppedDependents().ToArray()).DisposeWith(this);
        }
        
        public virtual void ResetNotGrounded()
        {
            if ((this._NotGroundedDisposable != null))
            {
                this._NotGroundedDisposable.Dispose();
            }
            this._NotGroundedDisposable = this._NotGroundedProperty.ToComputed(this.ComputeNotGrounded, this.GetNotGroundedDependents().ToArray()).DisposeWith(this);
        }
        
        /// <summary>
        /// The base defaults keep all four computed values, and so their transitions, false unless
        /// the derived class overrides them.
        /// </summary>
        public virtual bool ComputeComputeGrounded()
        {
            return false;
        }
        
        public virtual bool ComputeIsMoving()
        {
            return false;
        }
        
        public virtual bool ComputeIsStopped()
        {
            return false;
        }
        
        public virtual bool ComputeNotGrounded()
        {
            return false;
        }
    }
    
    /// <summary>
    /// Supplies the real derived values from isGrounded, xSpeed and timeSinceGrounded.
    /// </summary>
    public class CharacterControlViewModel : CharacterControlViewModelBase
    {
        
        public CharacterControlViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
        
        /// <summary>
        /// Reports grounded only when at least 0.2 has passed in timeSinceGrounded. Example: with
        /// timeSinceGrounded = 0.35 and isGrounded true, the value is reset to 0 and true is
        /// returned; a recomputation right after sees 0 &lt; 0.2 and returns false until
        /// timeSinceGrounded has risen past 0.2 again.
        /// </summary>
        public override bool ComputeComputeGrounded()
        {
            // While under the threshold, this returns false even when isGrounded is true, and it
            // leaves timeSinceGrounded as it is.
            if ((timeSinceGrounded < 0.2f))
            {
                return false;
            }
            if (this.isGrounded)
            {
                // Restarting the timer here is what blocks a second true result for the next 0.2.
                this.timeSinceGrounded = 0f;
            }
            return this.isGrounded;
        }
        
        /// <summary>
        /// A direct inverse of isGrounded, without the 0.2 delay applied to ComputeGrounded, so
        /// right after landing both values can be false at once.
        /// </summary>
        public override bool ComputeNotGrounded()
        {
            return  !this.isGrounded;
        }
        
        /// <summary>
        /// Strictly greater than 0.1. When xSpeed is exactly 0.1, both IsMoving and IsStopped are
        /// false.
        /// </summary>
        public override bool ComputeIsMoving()
        {
            return (this.xSpeed > 0.1f);
        }
        
        /// <summary>
        /// Compares the signed speed, so a negative xSpeed such as -2 gives IsStopped true and
        /// IsMoving false.
        /// </summary>
        public override bool ComputeIsStopped()
        {
            return (this.xSpeed < 0.1f);
        }
    }
}
