/*
 * On Start, swaps the Rigidbody2D's gravity scale for tempGravityScale, then restores its earlier
 * scale after timeToKeepShifted seconds.
 */
using UnityEngine;

namespace zendator
{
	public class RigidbodyGravityScaleChange : MonoBehaviour
	{
		private Rigidbody2D _rigid;
		public float tempGravityScale = 0.5f;
		private float _defaultScale;
		public float timeToKeepShifted = 1f;

		// Use this for initialization
		void Start ()
		{
			_rigid = GetComponent<Rigidbody2D> ();
			// Captured before the override so that ResetGravity can restore it.
			_defaultScale = _rigid.gravityScale;
			_rigid.gravityScale = tempGravityScale;
			Invoke ("ResetGravity", timeToKeepShifted);
		}

		void ResetGravity()
		{
			_rigid.gravityScale = _defaultScale;
		}

		// Update is called once per frame
		void Update ()
		{

		}

		void OnEnable()
		{
			
		}

		void OnDisable()
		{
		}
	}
}
