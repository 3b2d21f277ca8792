/*
 * At start, writes the assigned weapon into slot 1 of the shake input's weapon list.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace zendator
{
	public class DroneEquipedWeapon : MonoBehaviour
	{
		public WeaponType weapon;

		void Start()
		{
			Singleton<ShakeInput>.Instance.weaponList[1] = weapon;
		}

		void Update()
		{
		}
	}
}
