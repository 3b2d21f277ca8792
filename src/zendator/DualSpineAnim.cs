/*
 * Triggers two KeyedSpineAnimation components together, first after _delayBetweenAction seconds
 * and then every _delayBetweenAction seconds.
 */
using UnityEngine;
using Spine.Unity;

namespace zendator
{
	public class DualSpineAnim : MonoBehaviour
	{
		public KeyedSpineAnimation _aniA;
		public KeyedSpineAnimation _aniB;
		public float _delayBetweenAction;

		void Start()
		{
			InvokeRepeating ("Action" , _delayBetweenAction, _delayBetweenAction);
		}

		void Action()
		{
			_aniA.DoAction ();
			_aniB.DoAction ();
		}


	}
}
