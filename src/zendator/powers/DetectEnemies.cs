using UnityEngine;
using MoreMountains.Tools;

namespace zendator.powers
{
	public class DetectEnemies : Singleton<DetectEnemies> 
	{
		public Collider2D detect;
		public LayerMask mask;
		public System.Action<GameObject> resp;

		void Start () 
		{
			Close();
		}

		public void Trigger()
		{
			detect.enabled = true;
			// The detector is open for 0.1 seconds, long enough for trigger enter events.
			Invoke("Close", 0.1f);
		}

		void Close()
		{
			detect.enabled = false;
		}

		/// <summary>
		/// Triggers what to do with enemies we touched.
		/// </summary>
		/// <param name="collider">Collider of the object we collided with/</param>
		public virtual void OnTriggerEnter2D(Collider2D collider)
		{
			if (resp == null) {
				return;
			}
			// Every collider entering the window is passed on; resp filters what it can freeze.
			resp(collider.gameObject);
		}

		protected virtual bool isMask(Collider2D collider)
		{
			return MMLayers.LayerInLayerMask(collider.gameObject.layer,mask) == false;
		}

	}
}
