/*
 * Exposes the character's state (dead, wall clinging, on a ladder, gripping, parented under an
 * object named "Grip") and publishes jump presses as a stream. It also lets other code switch the
 * controller and every Collider2D on this object on or off.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains;
using MoreMountains.Tools;
using UniRx;

namespace zendator
{
	public class CorgiRemoteHookAbility : CharacterAbility 
	{
		/// <summary>
		/// Emits once per press, on the ButtonDown frame only.
		/// </summary>
		public Subject<Unit> jumpButtonPressed = new Subject<Unit>();

		public bool isDead()
		{
			return _condition.CurrentState == CharacterStates.CharacterConditions.Dead;
		}

		public bool isOnWall()
		{
			return _movement.CurrentState == CharacterStates.MovementStates.WallClinging;
		}

		public bool isOnLadder()
		{
			return _movement.CurrentState == CharacterStates.MovementStates.LadderClimbing;
		}

		public bool isParentGrip()
		{
			// Matches only a direct parent named exactly "Grip".
			if (transform.parent != null && transform.parent.gameObject.name == "Grip") {
				return true;
			}
			return false;
		}

		public bool isGripping()
		{
			return _character.MovementState.CurrentState == CharacterStates.MovementStates.Gripping;
		}

		protected override void HandleInput ()
		{
			base.HandleInput ();
			if (_inputManager.JumpButton.State.CurrentState == MMInput.ButtonStates.ButtonDown) 
			{
				jumpButtonPressed.OnNext(new Unit());
			}
		}

		/// <summary>
		/// Assigns state directly: passing false turns the controller off, and passing true turns
		/// it back on.
		/// </summary>
		public void DisableControler(bool state)
		{
			_controller.enabled = state;
		}

		public void DisableBoxes(bool state)
		{
			// Only colliders on this object itself, not on its children.
			Collider2D[] boxes = GetComponents<Collider2D>();
			foreach(var b in boxes)
			{
				b.enabled = state;
			}
		}
	}
}
