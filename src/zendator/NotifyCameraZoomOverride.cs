/*
 * Publishes a camera Z override on StrangeEventManager's cameraOverrideZ. It sends zOverride when
 * a boss is summoned and 0 when the player spawns. Both subscriptions are made once, in Start.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using UniRx;

namespace zendator
{
	public class NotifyCameraZoomOverride : MonoBehaviour
	{
		public float delayToOverride, zOverride = -15f;

		// Use this for initialization
		void Start()
		{
			Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u =>
			{
				Return();
			});

			Singleton<StrangeEventManager>.Instance.summonBoss.Subscribe(u =>
			{
				OverIt();
			});
		}

		void OverIt()
		{
			Singleton<StrangeEventManager>.Instance.cameraOverrideZ.OnNext(zOverride);
		}

		void Return()
		{
			Singleton<StrangeEventManager>.Instance.cameraOverrideZ.OnNext(0f);
		}
	}
}
