using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace zendator.items{
	public class IAPFailReason : MonoBehaviour {
		public Text reason;

		// Use this for initialization
		void Start () {
			// Shows the message MyIAPManager set on its last failed purchase. It is empty if none
			// has failed.
			reason.text = MyIAPManager.failureReason;
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}
}
