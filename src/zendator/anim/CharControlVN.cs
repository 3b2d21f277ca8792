/*
 * Drives the player's Spine skeleton from the CharacterControlViewModel's state machines. The base
 * view routes Control and Overlay state changes to the On* handlers here, which play clips on
 * three tracks: track 0 for the body, track 1 for push and track 2 for overlays. Each frame,
 * Update copies grounded state, elapsed time and horizontal speed from the Corgi controller into
 * the view model. It also raises commands such as Died, Respawned, GrippedRope and GripReleased
 * from the hook ability's queries, and those commands move the states on. Timed follow-ups use
 * Unity Invoke by method name, so renaming ChangeIdle, VerifyJumpEnd, EndOfAnim, PlayEndAnim or
 * OverlayTime breaks those calls.
 */
namespace zendator.anim
{
	using MoreMountains.CorgiEngine;
	using MoreMountains.Tools;
	using Spine;
	using Spine.Unity;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UniRx;
	using UnityEngine;
	using UnityEngine.Analytics;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using uFrame.MVVM.Attributes;
	using uFrame.Kernel;
	using uFrame.MVVM;
	using uFrame.MVVM.Bindings;
	using uFrame.MVVM.Services;
	using uFrame.MVVM.ViewModels;
	using uFrame.MVVM.Views;
	using uFrame.Serialization;

	public class CharControlVN : CharControlVNBase, Respawnable
    {
		/// <summary>
		/// Seconds between idle swaps, used as both the first delay and the repeat interval of
		/// ChangeIdle in OnEnable.
		/// </summary>
		public float switchTime = 2f;
		/// <summary>
		/// Delay after OnJumpStart before EndOfAnim reports the jump-start clip as complete.
		/// </summary>
		public float jumpStartAnimLen = 0.333f;
		/// <summary>
		/// Delay before VerifyJumpEnd checks whether the character really landed, and the interval
		/// at which it checks again while still airborne.
		/// </summary>
		public float jumpEndAnimLen = 0.367f;
		[SpineAnimation()][Header("Other Track")]
		public string push;

		[SpineAnimation()][Header("Idles")]
		public string idle1;
		[SpineAnimation()]
		public string idle2;
		/// <summary>
		/// Rotating queue of idle clip names; ChangeIdle moves the head to the back, so idle1 and
		/// idle2 take turns at the head.
		/// </summary>
		protected Queue<string> idleQ;

		[SpineAnimation()][Header("Motion")]
		public string run;

		[Header("Jump")]
		[SpineAnimation()]
		public string jumpStart;
		[SpineAnimation()]
		public string jumpHang;
		[SpineAnimation()]
		public string jumpEnd;

		[SpineAnimation()][Header("Rope")]
		public string ropePt1;
		[SpineAnimation()]
		public string ropeHang;

		[SpineAnimation()][Header("Death")]
		public string death;
		[SpineAnimation()]
		public string deathOnGround;

		[SpineAnimation()]
		public string victory;

		[SpineAnimation()][Header("Overlay")]
		public string overlayHappy;
		/// <summary>
		/// Seconds the happy overlay runs; OnWaitForHappy copies it into overlayCooldown.
		/// </summary>
		public float overHappyAnimLen;
		[SpineAnimation()]
		public string overlayLook;
		public float overLookAnimLen;
		
		/// <summary>
		/// Clip picked by the last WaitForHappy or WaitForLook state, played on track 2 once the
		/// Overlay state becomes PlayAnimation.
		/// </summary>
		string nextOverlayToPlay;
		
		/// <summary>
		/// Seconds a wait state lingers before OverlayTime reports the time as elapsed.
		/// </summary>
		public float delayForOverlay;
		/// <summary>
		/// Run time of the pending overlay clip; OnPlayAnimation schedules OverlayTime after this
		/// many seconds.
		/// </summary>
		float overlayCooldown;
		/// <summary>
		/// Latched by the animationOverride subscription; this class never resets them.
		/// </summary>
		protected bool deathOverrideBack;
		protected bool deathOverrideForward;

		[Header("OtherHooks")]
		public CorgiController _controller;
		public CorgiRemoteHookAbility _hook;
		public CharacterHorizontalMovement _horizMove;
		public CharacterHandleWeapon _weapon;
		public CharacterJump _jump;

		/// <summary>
		/// Spine component on the same GameObject, fetched in InitializeViewModel; every Play and
		/// PlayTrack1 call goes through its AnimationState.
		/// </summary>
		protected SkeletonAnimation _skel;
		/// <summary>
		/// Maps clip names to the enum sent in play requests; only clips added in AniInit produce a
		/// request, so death, rope and overlay clips play without one.
		/// </summary>
		protected Dictionary<string, CharacterAnimationTypes> animDb;
		
		protected override void InitializeViewModel(ViewModel model)
		{
			base.InitializeViewModel(model);
			_skel = GetComponent<SkeletonAnimation>();
		}


		/// <summary>
		/// Called once to bind events\subscribe to ui events.
		/// </summary>
		public override void Bind()
		{
			// Base Bind runs first, so the Control and Overlay subscriptions exist before the
			// events below can change state.
			base.Bind();

			// Rebuilt on every Bind, with idle1 at the head.
			idleQ = new Queue<string>();
			idleQ.Enqueue(idle1);
			idleQ.Enqueue(idle2);

			print("BIND!!");
			// Forwards jump input from the hook ability as a JumpPressed command; AddTo ends the
			// subscription with this component.
			_hook.jumpButtonPressed.Subscribe(jj=>
			{
				ExecuteJumpPressed(new JumpPressedCommand());
			}).AddTo(this);

			// Push plays on track 1 so it layers over whatever body clip is running on track 0.
			Singleton<StrangeEventManager>.Instance.pushFired.Subscribe(u=> 
			{
				PlayTrack1(push, false, false, 1);
			}).AddTo(gameObject);

			Singleton<StrangeEventManager>.Instance.playVictoryAnimation.Subscribe(u=>
			{
				ExecuteLevelDone(new LevelDoneCommand());
			}).AddTo(this);

			// Death overrides only set flags; overlay overrides start a happy or look wait only
			// while the Overlay machine sits in WaitForTrigger, so an override arriving during
			// another overlay has no effect.
			Singleton<StrangeEventManager>.Instance.animationOverride.Subscribe(ov=> 
			{
				if (ov ==  PlayerAnimOverride.deathBack)
				{
					deathOverrideBack = true;
				}
				if (ov == PlayerAnimOverride.deathFwd)
				{
					deathOverrideForward = true;
				}

				if (CharacterControl.Overlay is WaitForTrigger)
				{
					if (ov == PlayerAnimOverride.overlayHappy)
						ExecutePreHappy(new PreHappyCommand());
					if (ov == PlayerAnimOverride.overlayLook)
						ExecutePreLook(new PreLookCommand());
				}
			}).AddTo(this);
				
			// AniInit returns at once when the lookup already exists, so the later calls from Play
			// and PlayTrack1 cost only a null check.
			AniInit();
		}

		/// <summary>
		/// Fills animDb once; Dictionary.Add throws if two of these fields hold the same clip name,
		/// for example idle1 and idle2 set to the same animation.
		/// </summary>
		void AniInit()
		{
			if (animDb != null)
				return;
			animDb = new Dictionary<string, CharacterAnimationTypes>();
			animDb.Add(idle1, CharacterAnimationTypes.idle1);
			animDb.Add(idle2, CharacterAnimationTypes.idle2);
			animDb.Add(jumpEnd, CharacterAnimationTypes.jumpEnd);
			animDb.Add(jumpHang, CharacterAnimationTypes.jumpHang);
			animDb.Add(jumpStart, CharacterAnimationTypes.jumpStart);
			animDb.Add(push, CharacterAnimationTypes.push);
			animDb.Add(run, CharacterAnimationTypes.run);
			animDb.Add(victory, CharacterAnimationTypes.win);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			// Stops the idle rotation while disabled; OnEnable restarts it.
			CancelInvoke("ChangeIdle");
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// With switchTime 2, the first swap comes 2 seconds after enabling and then every 2
			// seconds.
			InvokeRepeating("ChangeIdle", switchTime, switchTime);
		}

		/// <summary>
		/// Rotates even when not idle, so which idle shows next depends on elapsed time. Example:
		/// [idle1, idle2] becomes [idle2, idle1] and idle2 is queued, but only while Control is
		/// Idle.
		/// </summary>
		void ChangeIdle()
		{
			var i = idleQ.Dequeue();
			idleQ.Enqueue(i);
			if (CharacterControl.Control is Idle)
			{
				// Queued rather than set, so the running idle is not cut off mid-clip.
				Play(idleQ.Peek(), true);
			}
		}

		/// <summary>
		/// Sets the clip on track 0 when setAni is true, otherwise queues it after the current one,
		/// then reports the play through ExecutePlayRequest if the clip is in animDb.
		/// </summary>
		void Play(string ani, bool loop, bool setAni = false)
		{
			var trEnd = 0f;
			if (setAni)
				trEnd = _skel.state.SetAnimation(0, ani, loop).TrackEnd;
			else
				trEnd = _skel.state.AddAnimation(0, ani, loop, 0).TrackEnd;

			AniInit();
			// Clips missing from the lookup still play; they just raise no request.
			if (!animDb.ContainsKey(ani))
				return;
			var req = new AnimaitonPlayRequest();
			req.animation = animDb[ani];
			req.loop = loop;
			req.setAnimation = setAni;
			req.track = 0;
			ExecutePlayRequest(req);
		}

		/// <summary>
		/// Like Play but on a chosen track; the empty animation queued after the clip mixes out
		/// over 0.2 seconds, so the lower tracks show again once it ends.
		/// </summary>
		void PlayTrack1(string ani, bool loop, bool setAni = false, int track = 1)
		{
			var trEnd = 0f;
			if (setAni)
				trEnd = _skel.state.SetAnimation(track, ani, loop).TrackEnd;
			else
				trEnd = _skel.state.AddAnimation(track, ani, loop, 0).TrackEnd;
			_skel.state.AddEmptyAnimation(track, 0.2f, 0);
			AniInit();
			if (!animDb.ContainsKey(ani))
				return;
			var req = new AnimaitonPlayRequest();
			req.animation = animDb[ani];
			req.loop = loop;
			req.setAnimation = setAni;
			req.track = track;
			ExecutePlayRequest(req);
		}

		/// <summary>
		/// Invoked by name from OnJumpStart to tell the state machine the jump-start clip is done.
		/// </summary>
		void EndOfAnim()
		{
			ExecutePlayingAnimationComplete(new PlayingAnimationCompleteCommand());
		}

		public void PreGroundHit()
		{
			if (!IsBound)
				return;
			// PreGround is raised only while hanging in the air; calls before Bind are ignored.
			if (CharacterControl.Control is JumpHang)
			{
				ExecutePreGround(new PreGroundCommand());
			}
		}


		/// <summary>
		/// Called on every frame to update some data.
		/// </summary>
		public override void Update()
		{
			base.Update();
			// Nothing below runs until a view model is bound.
			if (!IsBound)
			{
				print("Unbound");
				return;
			}

			// The end-animation state freezes the character: movement and force are zeroed, the
			// movement, jump and weapon abilities are switched off, and the per-frame sync below
			// is skipped.
			if (CharacterControl.Control is zendator.anim.PlayEndAnim)
			{
				_horizMove.SetHorizontalMove(0);
				_controller.SetHorizontalForce(0);
				_horizMove.AbilityPermitted = false;
				_jump.AbilityPermitted = false;
				_weapon.AbilityPermitted = false;
				return;
			}

			// Grows every frame; this class never resets it.
			CharacterControl.timeSinceGrounded += Time.deltaTime;
			CharacterControl.xSpeed = Mathf.Abs(_controller.Speed.x);
			CharacterControl.isGrounded = _controller.State.IsGrounded;

			// Died is raised on every frame the hook reports death. Respawned fires on the first
			// frame after that if Control is still Dead.
			if (_hook.isDead())
			{
				ExecuteDied(new DiedCommand());
			}
			else if (CharacterControl.Control is Dead && !_hook.isDead())
			{
				ExecuteRespawned(new RespawnedCommand());
			}

			if (_hook.isOnLadder())
			{

			}

			if (_hook.isOnWall())
			{

			}

			// Blocks horizontal movement while in the rope state; ExecuteGripReleased turns it
			// back on.
			if (CharacterControl.Control is RopeCling)
			{
				_horizMove.AbilityPermitted = false;
			}

			// A direct grip or a parent grip both count as holding the rope, and GrippedRope is
			// resent each frame while either holds. GripReleased goes out only when neither holds
			// and Control is still RopeCling.
			if (_hook.isGripping())
			{
				ExecuteGrippedRope(new GrippedRopeCommand());
			}
			else if (_hook.isParentGrip())
			{
				ExecuteGrippedRope(new GrippedRopeCommand());
			}
			else if (!_hook.isParentGrip() && CharacterControl.Control is RopeCling)
			{
				ExecuteGripReleased(new GripReleasedCommand());
			}
		}

		/// <summary>
		/// Sets the victory clip, then queues looping idle1 behind it; OnPlayEndAnim also invokes
		/// this by name.
		/// </summary>
		void PlayEndAnim()
		{
			Play(victory, false, true);
			Play(idle1, true);
		}

		void VerifyJumpEnd()
		{
			// Still airborne in the landing state raises inAir and checks again after
			// jumpEndAnimLen; the polling stops once grounded or the state has changed.
			if (CharacterControl.Control is JumpEnd && !CharacterControl.isGrounded)
			{
				ExecuteinAir(new inAirCommand());
				Invoke("VerifyJumpEnd", jumpEndAnimLen);
			}
		}

		public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
		{
			if (IsBound)
			{
				ExecuteRespawned(new RespawnedCommand());
			}
		}

		public override void OnJumpEnd()
		{
			Play(jumpEnd, false, true);
			// Any pending check is cancelled first, so a quick second landing does not leave two
			// polls running.
			CancelInvoke("VerifyJumpEnd");
			Invoke("VerifyJumpEnd", jumpEndAnimLen);
		}

		public override void OnJumpStart()
		{
			Play(jumpStart, false, true);
			// Completion is timed rather than taken from Spine; a pending EndOfAnim from an
			// earlier jump is cancelled first.
			CancelInvoke("EndOfAnim");
			Invoke("EndOfAnim", jumpStartAnimLen);
			Singleton<StrangeEventManager>.Instance.playerIsRunning.OnNext(false);
		}

		public override void OnJumpHang()
		{
			Play(jumpHang, true, true);
			// Entering the hang also asks for a look overlay.
			ExecutePreLook(new PreLookCommand());
		}

		public override void OnIdle()
		{
			// Resumes the idle at the head of the rotation, queued behind the current clip.
			Play(idleQ.Peek(), true);
			Singleton<StrangeEventManager>.Instance.playerIsRunning.OnNext(false);
		}

		public override void OnRun()
		{
			Play(run, true, true);
			Singleton<StrangeEventManager>.Instance.playerIsRunning.OnNext(true);
		}

		public override void OnDead()
		{
			if (deathOverrideBack)
			{

			}
			Play(death, false, true);
			Singleton<StrangeEventManager>.Instance.playerIsRunning.OnNext(false);
		}

		public override void OnJustGrounded()
		{
			// Landing cancels any pending overlay.
			ExecuteCancelOverlay(new CancelOverlayCommand());
		}

		public override void OnRopeCling()
		{
			// Sets the rope-grab clip, then queues the looping hang behind it.
			Play(ropePt1, false, true);
			Play(ropeHang, true);
		}

		public override void OnPlayEndAnim()
		{
			// In the air, the landing clip plays and PlayEndAnim follows 1 second later, whether
			// or not the character has landed by then.
			if (CharacterControl.isGrounded)
				PlayEndAnim();
			else
			{
				Invoke("PlayEndAnim", 1);
				Play(jumpEnd, false, true);
			}
		}

		public override void ExecuteGripReleased(GripReleasedCommand command)
		{
			base.ExecuteGripReleased(command);
			// Undoes the per-frame block Update applies during RopeCling.
			_horizMove.AbilityPermitted = true;
		}

		public override void ExecutePlayingAnimationComplete(PlayingAnimationCompleteCommand command)
		{
			base.ExecutePlayingAnimationComplete(command);
		}

		public override void ExecuteRespawned(RespawnedCommand command)
		{
			base.ExecuteRespawned(command);
			_hook.DisableControler(true);
			_hook.DisableBoxes(true);
		}

		/// <summary>
		/// Invoked by name after either a wait delay or an overlay's run time; the same command
		/// covers both cases.
		/// </summary>
		void OverlayTime()
		{
			ExecuteOverlayTimeElapsed(new OverlayTimeElapsedCommand());
		}

		public override void OnPlayAnimation()
		{
			// Overlays use track 2 so they mix over both the body and push tracks.
			PlayTrack1(nextOverlayToPlay, false, true, 2);
			Invoke("OverlayTime", overlayCooldown);
		}

		public override void OnWaitForTrigger()
		{
		}

		public override void OnWaitForHappy()
		{
			nextOverlayToPlay = overlayHappy;
			// A wait cancelled by landing leaves its timer; it must not end this wait early.
			CancelInvoke("OverlayTime");
			Invoke("OverlayTime", delayForOverlay);
			overlayCooldown = overHappyAnimLen;
		}

		public override void OnWaitForLook()
		{
			// Same scheduling as OnWaitForHappy, with the look clip and its length.
			nextOverlayToPlay = overlayLook;
			CancelInvoke("OverlayTime");
			Invoke("OverlayTime", delayForOverlay);
			overlayCooldown = overLookAnimLen;
			debugTime = 0;
		}
		float debugTime;
	}
}
