using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine.Events;
using UniRx;

namespace zendator
{
	public class ActionOnPlayerSpawn : MonoBehaviour
	{
		public UnityEvent spawn;

		// Use this for initialization
		void Start ()
		{
			
			// The subscription is never disposed, so it outlives this object.
			Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u => {     spawn.Invoke();});

		}

	}

}
