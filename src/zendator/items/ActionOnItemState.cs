/*
 * At Start, initializes the referenced item and fires enabledEvt if its unlock is marked
 * purchased, otherwise disabledEvt; it does not react to later changes.
 */
using UnityEngine;
using UnityEngine.Events;
using zendator.items;


namespace zendator.items
{
	public class ActionOnItemState : MonoBehaviour
	{
		public UnityEvent enabledEvt;
		public UnityEvent disabledEvt;
		public ItemBase itemToCheck;

		// Use this for initialization
		void Start ()
		{
			itemToCheck.Initialize ();
			if (itemToCheck._ulock.purchased) 
			{
				enabledEvt.Invoke ();
			}
			else {
				disabledEvt.Invoke ();
			}
		}


		void Update ()
		{

		}
	}
}
