/*
 * Zeroes the attached Rigidbody2D's velocity delay seconds after Reverse is called; the Invoke
 * callback only arms an action that the next FixedUpdate runs.
 */
using UnityEngine;

namespace zendator
{
	public class ReverseVelocity : MonoBehaviour
	{
		private Rigidbody2D _rigid;

		private bool debug = false;

		public float delay = 0.2f;

		private System.Action act = ()=>{};



		// Use this for initialization
		void Start ()
		{
			_rigid = GetComponent<Rigidbody2D> ();
		}
		
		public void Reverse()
		{
			Invoke ("Delay", delay);
		}


		void Delay()
		{
			act = () =>  
			{
				debug = true ;
				_rigid.velocity = new Vector2 ( 0, 0 );
				// The action disarms itself, so the zeroing runs once after arming.
				act = ()=>{}; 
			};
		}


		public void FixedUpdate ()
		{
			act();
			if ( debug)
			{
				print ("vel" + _rigid.velocity );
			}
		}

	}
}
