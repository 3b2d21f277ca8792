using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator
{
	/// <summary>
	/// A projectile pushed once by a physics force and then left to the rigidbody instead of the
	/// base movement.
	/// </summary>
	public class PhysicalProjectile : Projectile
	{




		[Header("Physicals")]
		public float forceMultiplyer = 1f;
		protected Rigidbody2D _rigid;
		public Vector2 shotDir;




		/// <summary>
		/// Initializes the rigidbody and applies the shot force
		/// </summary>
		protected override void Initialization()
		{
			base.Initialization ();
			_rigid = GetComponent<Rigidbody2D> ();
			// Clears velocity left from a previous use before the new shot force is added.
			_rigid.velocity = Vector2.zero;
			// The force scales with the fixed physics step, so the launch strength does not depend
			// on the frame rate at spawn.
			Vector2 dir = shotDir * Time.fixedDeltaTime;
			_rigid.inertia = 0;
			_rigid.AddForce(dir  * forceMultiplyer);

		}

		/// <summary>
		/// Movement is left to the physics engine
		/// </summary>
		public override void Movement()
		{
		}


	}
}
