/*
 * Freezes every enemy reached by DetectEnemies and starts the travel recharge. The player is made
 * immune to damage for the same time, and a spawn effect plays.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace zendator.powers
{
	/// <summary>
	/// Freezer for all enemies.
	/// </summary>
	public class BigFreeze : MonoBehaviour 
	{
		public float time;
		public SpawnEffect effect;

		public void Freeze()
		{
			Singleton<RestorePowerByTravel>.Instance.Trigger();
			// The callback is set before Trigger opens the detection collider, so enemies touched
			// in that window get this freeze; objects without FreezeEnemy are skipped.
			Singleton<DetectEnemies>.Instance.resp = ((GameObject c) => 
			{
				FreezeEnemy freeze = c.GetComponent<FreezeEnemy>();
				if (freeze != null) {
					freeze.Trigger(time);
				}
			});
			Singleton<DetectEnemies>.Instance.Trigger();
			// Immunity starts now and ends in Restore, after the freeze time.
			Singleton<StrangeEventManager>.Instance.isImuneToDamage.OnNext(true);
			Invoke("Restore",time);

			effect.Spawn();
		}

		void Restore()
		{
			Singleton<StrangeEventManager>.Instance.isImuneToDamage.OnNext(false);
		}
	}
}
