/*
 * Power-up whose Use starts the player avatar's attract effect for its duration; ProcessChange
 * only defers to the base.
 */
using MoreMountains.Tools;
using UnityEngine;
using zendator.items;


namespace dalritec {
	public class PwrAttract : MetaComponent {

		public override void ProcessChange (InfRunLevelDataManager data)
		{
			base.ProcessChange (data);
		}

		public override void Use ()
		{
			Singleton<PlayerAvatarManager>.Instance.Attract (duration);
		}

	}

}
