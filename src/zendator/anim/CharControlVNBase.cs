/*
 * Links the character's view model to Unity. It copies inspector defaults into a new model,
 * subscribes to the Control and Overlay state machines, and turns each state change into a call to
 * an empty virtual On* hook for a subclass to fill. The Execute* methods go the other way: each
 * sets the view model as sender and pushes a command onto the matching view-model stream.
 * CharControlVN overrides the hooks to play animations and calls the Execute* methods from input
 * and physics checks.
 */
namespace zendator.anim
{
	using MoreMountains.CorgiEngine;
	using MoreMountains.Tools;
	using Spine;
	using Spine.Unity;
	using System;
	using UniRx;
	using UnityEngine;
	using UnityEngine.Analytics;
	using UnityEngine.EventSystems;
	using UnityEngine.Serialization;
	using UnityEngine.UI;
	using uFrame.MVVM.Attributes;
	using uFrame.Kernel;
	using uFrame.MVVM;
	using uFrame.MVVM.Bindings;
	using uFrame.MVVM.Services;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
	using uFrame.Serialization;

	public class CharControlVNBase : ViewBase
    {
		/// <summary>
		/// Starting values that InitializeViewModel writes into the model; hidden from the
		/// inspector's normal layout.
		/// </summary>
		[HideInInspector]
		[UFGroup("View Model Properties")]
		[SerializeField]
		public float _timeSinceGrounded;

		[HideInInspector]
		[UFGroup("View Model Properties")]
		[SerializeField]
		public bool _isGrounded;

		[HideInInspector]
		[UFGroup("View Model Properties")]
		[SerializeField]
		public float _xSpeed;

		/// <summary>
		/// Passed to BindStateProperty as the only-when-changed flag for the Control machine.
		/// </summary>
		[HideInInspector]
		[UFGroup("Control")]
		[FormerlySerializedAs("_ControlonlyWhenChanged")]
		[SerializeField]
		protected bool _ControlOnlyWhenChanged;

		/// <summary>
		/// When false, Bind skips the Control subscription, so ControlChanged and its hooks are
		/// never called.
		/// </summary>
		[HideInInspector]
		[UFToggleGroup("Control")]
		public bool _BindControl = true;

		/// <summary>
		/// Only-when-changed flag for the Overlay machine subscription.
		/// </summary>
		[HideInInspector]
		[UFGroup("Overlay")]
		[FormerlySerializedAs("_OverlayonlyWhenChanged")]
		[SerializeField]
		protected bool _OverlayOnlyWhenChanged;

		/// <summary>
		/// When false, Bind skips the Overlay subscription, so OverlayChanged and its hooks are
		/// never called.
		/// </summary>
		[HideInInspector]
		[UFToggleGroup("Overlay")]
		public bool _BindOverlay = true;

		/// <summary>
		/// The default identifier of this view if it's not loaded from a view binding
		/// </summary>
		public override string DefaultIdentifier
		{
			get
			{
				// Fixed identifier used when no binding supplies one.
				return "Dustin";
			}
		}

		/// <summary>
		/// CharacterControlViewModel
		/// </summary>
		public override System.Type ViewModelType
		{
			get
			{
				// The model type this view declares it works with.
				return typeof( CharacterControlViewModel );
			}
		}


		public CharacterControlViewModel CharacterControl
		{
			get
			{
				// Casts the model on every access; the cast throws if a model of another type is
				// attached.
				return ( CharacterControlViewModel )ViewModelObject;
			}
		}

		protected override void InitializeViewModel(ViewModel model)
		{
			base.InitializeViewModel(model);
			// Copies the serialized starting values so a new model begins with the inspector's
			// settings.
			var viewModel = (CharacterControlViewModel)model;
			viewModel.timeSinceGrounded = _timeSinceGrounded;
			viewModel.isGrounded = _isGrounded;
			viewModel.xSpeed = _xSpeed;
		}

		/// <summary>
		/// Called once to bind events\subscribe to ui events.
		/// </summary>
		public override void Bind()
		{
			base.Bind();

			// Each machine is subscribed only if its toggle is on.
			if( _BindControl )
			{
				this.BindStateProperty(CharacterControl.ControlProperty, ControlChanged, _ControlOnlyWhenChanged);
			}


			if( _BindOverlay )
			{
				this.BindStateProperty(CharacterControl.OverlayProperty, OverlayChanged, _OverlayOnlyWhenChanged);
			}

		}



		public virtual void ControlChanged(uFrame.MVVM.StateMachines.State arg1)
		{

			// Every state type is tested with its own if rather than else-if, so a state matching
			// more than one listed type would call each matching hook in this order.
			if (arg1 is zendator.anim.JumpEnd)
			{
				this.OnJumpEnd();
			}

			if (arg1 is zendator.anim.JumpStart)
			{
				this.OnJumpStart();
			}

			if (arg1 is zendator.anim.Idle)
			{
				this.OnIdle();
			}

			if (arg1 is zendator.anim.Run)
			{
				this.OnRun();
			}

			if (arg1 is zendator.anim.Dead)
			{
				this.OnDead();
			}

			if (arg1 is zendator.anim.JustGrounded)
			{
				this.OnJustGrounded();
			}

			if (arg1 is zendator.anim.PlayEndAnim)
			{
				this.OnPlayEndAnim();
			}

			if (arg1 is zendator.anim.RopeCling)
			{
				this.OnRopeCling();
			}

			if (arg1 is zendator.anim.JumpHang)
			{
				this.OnJumpHang();
			}
		}


		/// <summary>
		/// Empty hooks, so a subclass overrides only the states it handles.
		/// </summary>
		public virtual void OnJumpEnd()
		{

		}

		public virtual void OnJumpStart()
		{

		}

		public virtual void OnIdle()
		{

		}

		public virtual void OnRun()
		{

		}

		public virtual void OnDead()
		{

		}

		public virtual void OnJustGrounded()
		{

		}

		public virtual void OnPlayEndAnim()
		{

		}

		public virtual void OnRopeCling()
		{

		}

		public virtual void OnJumpHang()
		{

		}

		public virtual void OverlayChanged(uFrame.MVVM.StateMachines.State arg1)
		{

			// Routes Overlay states the same way ControlChanged routes Control states.
			if (arg1 is zendator.anim.PlayAnimation)
			{
				this.OnPlayAnimation();
			}

			if (arg1 is zendator.anim.WaitForTrigger)
			{
				this.OnWaitForTrigger();
			}

			if (arg1 is zendator.anim.WaitForHappy)
			{
				this.OnWaitForHappy();
			}

			if (arg1 is zendator.anim.WaitForLook)
			{
				this.OnWaitForLook();
			}
		}


		/// <summary>
		/// Empty overlay hooks for a subclass to fill.
		/// </summary>
		public virtual void OnPlayAnimation()
		{

		}

		public virtual void OnWaitForTrigger()
		{

		}

		public virtual void OnWaitForHappy()
		{

		}

		public virtual void OnWaitForLook()
		{

		}

		/// <summary>
		/// Called to execute PlayRequest command
		/// </summary>
		public virtual void ExecutePlayRequest(PlayRequestCommand command)
		{
			// Sender is set before OnNext so subscribers receive the command already stamped.
			command.Sender = CharacterControl;
			CharacterControl.PlayRequest.OnNext(command);
		}

		/// <summary>
		/// Called to execute LevelDone command
		/// </summary>
		public virtual void ExecuteLevelDone(LevelDoneCommand command)
		{
			// Sent by CharControlVN when the victory event arrives.
			command.Sender = CharacterControl;
			CharacterControl.LevelDone.OnNext(command);
		}

		/// <summary>
		/// Called to execute CancelOverlay command
		/// </summary>
		public virtual void ExecuteCancelOverlay(CancelOverlayCommand command)
		{
			// Sent by CharControlVN on entering JustGrounded.
			command.Sender = CharacterControl;
			CharacterControl.CancelOverlay.OnNext(command);
		}

		/// <summary>
		/// Called to execute OverlayTimeElapsed command
		/// </summary>
		public virtual void ExecuteOverlayTimeElapsed(OverlayTimeElapsedCommand command)
		{
			command.Sender = CharacterControl;
			// Sent by CharControlVN from its OverlayTime timer.
			CharacterControl.OverlayTimeElapsed.OnNext(command);
		}

		/// <summary>
		/// Called to execute GrippedRope command
		/// </summary>
		public virtual void ExecuteGrippedRope(GrippedRopeCommand command)
		{
			command.Sender = CharacterControl;
			// Sent by CharControlVN each frame while a grip holds.
			CharacterControl.GrippedRope.OnNext(command);
		}

		/// <summary>
		/// Called to execute JumpPressed command
		/// </summary>
		public virtual void ExecuteJumpPressed(JumpPressedCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.JumpPressed.OnNext(command);
		}

		/// <summary>
		/// Called to execute PreHappy command
		/// </summary>
		public virtual void ExecutePreHappy(PreHappyCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.PreHappy.OnNext(command);
		}

		/// <summary>
		/// Called to execute Respawned command
		/// </summary>
		public virtual void ExecuteRespawned(RespawnedCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.Respawned.OnNext(command);
		}

		/// <summary>
		/// Called to execute inAir command
		/// </summary>
		public virtual void ExecuteinAir(inAirCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.inAir.OnNext(command);
		}

		/// <summary>
		/// Called to execute GripReleased command
		/// </summary>
		public virtual void ExecuteGripReleased(GripReleasedCommand command)
		{
			command.Sender = CharacterControl;
			// CharControlVN overrides this to also re-enable horizontal movement after calling
			// through.
			CharacterControl.GripReleased.OnNext(command);
		}

		/// <summary>
		/// Called to execute PlayingAnimationComplete command
		/// </summary>
		public virtual void ExecutePlayingAnimationComplete(PlayingAnimationCompleteCommand command)
		{
			command.Sender = CharacterControl;
			// CharControlVN's override only calls through, so the command still reaches this
			// stream.
			CharacterControl.PlayingAnimationComplete.OnNext(command);
		}

		/// <summary>
		/// Called to execute PreGround command
		/// </summary>
		public virtual void ExecutePreGround(PreGroundCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.PreGround.OnNext(command);
		}

		/// <summary>
		/// Called to execute PreLook command
		/// </summary>
		public virtual void ExecutePreLook(PreLookCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.PreLook.OnNext(command);
		}

		/// <summary>
		/// Called to execute Died command
		/// </summary>
		public virtual void ExecuteDied(DiedCommand command)
		{
			command.Sender = CharacterControl;
			// Sent by CharControlVN on each frame the hook reports death.
			CharacterControl.Died.OnNext(command);
		}


		/// <summary>
		/// Overload used by CharControlVN's Play and PlayTrack1: it wraps a play request in a new
		/// command as its Argument and sends it on the same PlayRequest stream.
		/// </summary>
		public virtual void ExecutePlayRequest(AnimaitonPlayRequest arg)
		{
			var command = new PlayRequestCommand();
			command.Sender = CharacterControl;
			command.Argument = arg;
			CharacterControl.PlayRequest.OnNext(command);
		}
    }
}
