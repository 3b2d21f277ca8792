/*
 * Power-up whose Use starts the player avatar's fast-travel effect for its duration.
 */
using MoreMountains.Tools;
using UnityEngine;
using zendator.items;



namespace dalritec {
	public class PwrFastTravel : MetaComponent {

		public float speedChange = 1f;

		public override void Use ()
		{
			Singleton<PlayerAvatarManager>.Instance.FastTravel (duration);
		}
	}

}
