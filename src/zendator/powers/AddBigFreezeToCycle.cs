/*
 * Adds the power to the shake input and the shake weapon switcher, and registers the freeze pool
 * under the key "Freeze" that FreezeEnemy spawns ice from.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace zendator.powers
{
	public class AddBigFreezeToCycle : MonoBehaviour 
	{
		public WeaponType power;
		public ShakeToSwitchWeaponAbility shake;

		public ObjectPooler freezePool;

		void Awake () 
		{
			Singleton<ShakeInput>.Instance.AddWeapon(power);
			shake.AddExtraWeapon(power.weapon);
			Singleton<SpawningManager>.Instance.InitPool("Freeze",freezePool);
		}
	}
}
