/*
 * While a collider is inside this trigger, its wall-cling ability is permitted and its horizontal
 * movement is not; leaving the trigger swaps both back.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace zendator
{
	public class WallJumpZone : TriggerBase
	{

		public override void TriggerEnter ()
		{
			_collider.GetComponent<CharacterWallClingHorizontalAbility> ().AbilityPermitted = true;
			_collider.GetComponent<CharacterHorizontalMovement> ().AbilityPermitted = false;
		}

		public override void TriggerExit ()
		{
			_collider.GetComponent<CharacterWallClingHorizontalAbility> ().AbilityPermitted = false;
			_collider.GetComponent<CharacterHorizontalMovement> ().AbilityPermitted = true;
		}


	}

}
