/*
 * Fires one UnityEvent each time this component is enabled and another each time it is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace zendator
{
	public class ActionOnEnableState : MonoBehaviour
	{
		public UnityEvent evtEnabled;
		public UnityEvent evtDisabled;
		

		void OnEnable()
		{
			evtEnabled.Invoke();
		}

		void OnDisable()
		{
			evtDisabled.Invoke();
		}

	}
}
