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
			
			// The subscription ends when this object is destroyed.
			Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u => {     spawn.Invoke();}).AddTo(this);

		}

	}

}
