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

	/// <summary>
	/// Variant base view that also binds PlayRequest command execution but has no overlay state
	/// binding, so the overlay handlers do not exist here.
	/// </summary>
	public class TempCharVNBase : ViewBase
    {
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

		[HideInInspector]
		[UFGroup("Control")]
		[FormerlySerializedAs("_ControlonlyWhenChanged")]
		[SerializeField]
		protected bool _ControlOnlyWhenChanged;

		/// <summary>
		/// Turns the PlayRequest command subscription on or off; when off, PlayRequestExecuted is
		/// never called.
		/// </summary>
		[HideInInspector]
		[UFToggleGroup("PlayRequest")]
		public bool _BindPlayRequest = true;

		[HideInInspector]
		[UFToggleGroup("Control")]
		public bool _BindControl = true;

		/// <summary>
		/// The default identifier of this view if it's not loaded from a view binding
		/// </summary>
		public override string DefaultIdentifier
		{
			get
			{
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
				return typeof( CharacterControlViewModel );
			}
		}


		public CharacterControlViewModel CharacterControl
		{
			get
			{
				return ( CharacterControlViewModel )ViewModelObject;
			}
		}

		/// <summary>
		/// Inspector values are copied into the view model after the base initialisation has run.
		/// </summary>
		protected override void InitializeViewModel(ViewModel model)
		{
			base.InitializeViewModel(model);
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

			// The PlayRequest subscription is made before the Control state binding.
			if( _BindPlayRequest )
			{
				this.BindCommandExecuted(CharacterControl.PlayRequest, PlayRequestExecuted);
			}
			

			if( _BindControl )
			{
				this.BindStateProperty(CharacterControl.ControlProperty, ControlChanged, _ControlOnlyWhenChanged);
			}


		}

		/// <summary>
		/// Handler for the PlayRequest command
		/// </summary>
		public virtual void PlayRequestExecuted(PlayRequestCommand command)
		{
		}


		/// <summary>
		/// Separate if statements, not else-if, so each matching type check fires its handler in
		/// the order listed.
		/// </summary>
		public virtual void ControlChanged(uFrame.MVVM.StateMachines.State arg1)
		{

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

		/// <summary>
		/// Called to execute PlayRequest command
		/// </summary>
		public virtual void ExecutePlayRequest(PlayRequestCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.PlayRequest.OnNext(command);
		}

		/// <summary>
		/// Called to execute LevelDone command
		/// </summary>
		public virtual void ExecuteLevelDone(LevelDoneCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.LevelDone.OnNext(command);
		}

		/// <summary>
		/// Called to execute CancelOverlay command
		/// </summary>
		public virtual void ExecuteCancelOverlay(CancelOverlayCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.CancelOverlay.OnNext(command);
		}

		/// <summary>
		/// Called to execute OverlayTimeElapsed command
		/// </summary>
		public virtual void ExecuteOverlayTimeElapsed(OverlayTimeElapsedCommand command)
		{
			command.Sender = CharacterControl;
			CharacterControl.OverlayTimeElapsed.OnNext(command);
		}

		/// <summary>
		/// Called to execute GrippedRope command
		/// </summary>
		public virtual void ExecuteGrippedRope(GrippedRopeCommand command)
		{
			command.Sender = CharacterControl;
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
			CharacterControl.GripReleased.OnNext(command);
		}

		/// <summary>
		/// Called to execute PlayingAnimationComplete command
		/// </summary>
		public virtual void ExecutePlayingAnimationComplete(PlayingAnimationCompleteCommand command)
		{
			command.Sender = CharacterControl;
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
			CharacterControl.Died.OnNext(command);
		}


		/// <summary>
		/// Builds the command from a bare request and publishes it, setting Sender the same way as
		/// the command overload.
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
