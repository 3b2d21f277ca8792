/*
 * Wall cling that detects the wall with one diagonal ray cast forward and down from the
 * character's leading edge. EarlyProcessAbility starts clinging while the character falls, and
 * ProcessAbility exits when grounded or the ray misses. While permitted, it also pushes the
 * character toward the side it faces. Pressing jump starts a timer that turns the ability off
 * after timeout seconds.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains;
using MoreMountains.Tools;

namespace zendator
{
	public class CharacterWallClingHorizontalAbility : CharacterWallClinging 
	{
		CharacterHorizontalMovement _horizontal;
		public float timeout = 1f;

		protected override void Initialization ()
		{
			base.Initialization ();
			_horizontal = GetComponent<CharacterHorizontalMovement>();
		}


		/// <summary>
		/// RaycastHit2D converts to true only when it hit a collider.
		/// </summary>
		protected virtual bool ShouldCling()
		{
			RaycastHit2D hit = GetRay();

			return hit;
		}

		protected override void HandleInput ()
		{
			base.HandleInput ();
			// Each jump press restarts the timer, so timeout counts from the latest press.
			if (_inputManager.JumpButton.State.CurrentState == MMInput.ButtonStates.ButtonDown) 
			{
				CancelInvoke();
				Invoke ("ActivateTimeout", timeout);
			}
		}

		void ActivateTimeout()
		{
			// Ends any slow fall and returns to Idle, so a cling in progress is dropped.
			AbilityPermitted = false;
			_controller.SlowFall(0.0f);
			_movement.ChangeState(CharacterStates.MovementStates.Idle);
		}

		protected override void WallClinging ()
		{
			// Clinging starts only while permitted, airborne and moving downward.
			if ((!AbilityPermitted)                     // if the ability is not permitted
			    || (_controller.State.IsGrounded)
			    || (_controller.Speed.y >= 0) )      // or if the character is grounded or not falling
			{
				return;                                 // we do nothing and exit
			}

			if (ShouldCling ())
			{
				// An override on the hit collider can forbid clinging or replace the slow-fall
				// factor.
				WallClingingOverride _override = GetRay().collider.GetComponent<WallClingingOverride> ();
				if (_override != null) {
					if (!_override.CanWallClingToThis) {
						return;
					}
					_controller.SlowFall (_override.WallClingingSlowFactor);
				} else {
					_controller.SlowFall (WallClingingSlowFactor); 
				}
				// Sounds play only on entering the state, not on every frame spent clinging.
				if (_movement.CurrentState != CharacterStates.MovementStates.WallClinging)
				{
					PlayAbilityStartSfx();
					PlayAbilityUsedSfx();
				}
				_movement.ChangeState(CharacterStates.MovementStates.WallClinging);
			}
		}

		protected override void ExitWallClinging ()
		{
			if (_movement.CurrentState == CharacterStates.MovementStates.WallClinging) 
			{
				bool exitWall = false;

				if (_controller.State.IsGrounded)
				{
					exitWall = true;
				}

				// Both facing branches exit on a missed ray; GetRay already points the cast the
				// right way.
				RaycastHit2D wall = GetRay ();
				if (_character.IsFacingRight)
				{
					if (!wall)
					{
						exitWall = true;
					}
				}
				else
				{
					if (!wall)
					{
						exitWall = true;
					}
				}
				if (exitWall)
				{
					_controller.SlowFall(0.0f);
					_movement.ChangeState(CharacterStates.MovementStates.Idle);
					StopAbilityUsedSfx();
					PlayAbilityStopSfx();
				}
			}
		}

		RaycastHit2D GetRay()
		{
			Vector3 rayCastOrigin = transform.position;
			Vector3 raycastDirection;
			if (_character.IsFacingRight) 
			{
				// Origin sits half the controller width toward the facing side; the direction is
				// diagonal, down and forward.
				rayCastOrigin += Vector3.right * _controller.Width() / 2;
				raycastDirection = Vector3.right + Vector3.down;
			}
			else
			{
				rayCastOrigin += Vector3.left * _controller.Width() / 2;
				raycastDirection = Vector3.left + Vector3.down;
			}
			// Covers normal, one-way and moving one-way platforms, with length
			// WallClingingTolerance.
			RaycastHit2D hit =  MMDebug.RayCast(rayCastOrigin,raycastDirection,WallClingingTolerance,_controller.PlatformMask | _controller.OneWayPlatformMask | _controller.MovingOneWayPlatformMask,Color.black,_controller.Parameters.DrawRaycastsGizmos);

			return hit;
		}

		/// <summary>
		/// Called at the very start of the ability's cycle, checks whether the character should cling to a wall.
		/// </summary>
		public override void EarlyProcessAbility()
		{
			base.EarlyProcessAbility ();
			WallClinging ();
		}

		/// <summary>
		/// Exits wall clinging when needed and pushes the character towards the wall it faces.
		/// </summary>
		public override void ProcessAbility()
		{
			ExitWallClinging ();
			// Once timed out, no force is added.
			if (!AbilityPermitted)
			{
				return;
			}
			float v = 0;
			if (_character.IsFacingRight) {
				v = -1;
			} else {
				v = 1;
			}
			// Facing right, v is -1, giving (1, 0); facing left, it gives (-1, 0), always toward
			// the facing side.
			Vector2 f = new Vector2 (1 * -v, 0);
			_controller.AddForce (f);
		}
	}
}
