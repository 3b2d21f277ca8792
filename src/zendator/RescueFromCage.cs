/*
 * Counts a rescue in the level's shared saves total and, if this cage was rescued, takes it back
 * off when the player respawns.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace zendator
{
	public class RescueFromCage : MonoBehaviour, Respawnable
	{

		/// <summary>
		/// Makes a respawn subtract only a rescue that this cage added; the flag is cleared on
		/// every respawn.
		/// </summary>
		protected bool wasSaved = false;

        #region saves
        public void Rescue()
		{
			Set (Get() + 1);
			wasSaved = true;
		}

		public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
		{
			if (wasSaved)
			{
				Set (Get () - 1);
			}
            wasSaved = false;

		}


		public int Get()
		{
			return Singleton<InLevelResourceManager>.Instance.resources.saves;
		}

		/// <summary>
		/// Sets the number of saves
		/// </summary>
		/// <param name="value">Value.</param>
		public void Set( int value )
		{
			Singleton<InLevelResourceManager>.Instance.resources.saves = value;

		}

		#endregion


	}

}
