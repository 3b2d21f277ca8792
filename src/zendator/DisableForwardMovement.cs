/*
 * Trigger zone that stops the entering character's horizontal movement and keeps it at zero while
 * inside. It disables the ability on entry and allows it again on exit.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains;

namespace zendator
{
	public class DisableForwardMovement : TriggerBase 
	{
		public override void TriggerEnter()
		{
			var hor = _collider.GetComponent<CharacterHorizontalMovement>();
			hor.AbilityPermitted = false;
			hor.SetHorizontalMove(0f);
			// Calling ProcessAbility right away applies the zero move in the same step, instead of
			// waiting for the ability's own update.
			hor.ProcessAbility();
		}

		public override void TriggerStay()
		{
			var hor = _collider.GetComponent<CharacterHorizontalMovement>();
			// Zeroed again on every stay call, in case another input set it.
			hor.SetHorizontalMove(0f);
			hor.ProcessAbility();
		}

		public override void TriggerExit()
		{
			_collider.GetComponent<CharacterHorizontalMovement> ().AbilityPermitted = true;
		}
	}
}
