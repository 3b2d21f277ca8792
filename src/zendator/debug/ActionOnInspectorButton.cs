/*
 * Holds one inspector-configured UnityEvent and declares no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;

namespace zendator.debug
{
	public class ActionOnInspectorButton : MonoBehaviour
	{
		public UnityEvent evt;

	}

}
