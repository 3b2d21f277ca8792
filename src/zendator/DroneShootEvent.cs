/*
 * Publishes a firedDroneWeapon event when Shoot is called, which makes DroneShoot spawn its
 * projectile.
 */
using UnityEngine;
using UniRx;
using MoreMountains.Tools;

namespace zendator
{
	public class DroneShootEvent : MonoBehaviour
	{
		public void Shoot()
		{
			Singleton<StrangeEventManager>.Instance.firedDroneWeapon.OnNext(new Unit());
		}
	}
}
