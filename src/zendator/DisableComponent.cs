/*
 * Temporarily changes one target, then restores it after a delay and removes itself. A
 * MonoBehaviour is disabled, a trigger collider made solid, or a kinematic Rigidbody2D made
 * dynamic. For a collider that is not a trigger, or a Rigidbody2D that is not kinematic, the
 * helper destroys itself without scheduling anything.
 */
using UnityEngine;

namespace zendator
{
	/// <summary>
	/// Disable component.
	/// </summary>
	public class DisableComponent : MonoBehaviour
	{
		/// <summary>
		/// Target component
		/// </summary>
		MonoBehaviour targetComp;
		Collider2D targetCol;
		Rigidbody2D rigComp;

		/// <summary>
		/// Disables the component.
		/// </summary>
		/// <param name="comp">Comp.</param>
		/// <param name="time">Time.</param>
		public void ComponentToDisable(MonoBehaviour comp, float time)
		{
			targetComp = comp;
			comp.enabled = false;
			// After time seconds, EnableComp turns the component back on.
			Invoke("EnableComp", time);
		}

		public void ComponentToDisable(Collider2D comp, float time)
		{
			if (comp.isTrigger) {
				targetCol = comp;
				comp.isTrigger = false;
			} else {
				Destroy(this);
				return;
			}
			Invoke("EnableComp", time);

		}

		public void ComponentToDisable(Rigidbody2D comp, float time)
		{			
			rigComp = comp;
			if (comp.isKinematic) {
				comp.isKinematic = false;
			} else {
				Destroy(this);
				return;
			}
			Invoke("EnableComp", time);
		}

		/// <summary>
		/// Enables the component.
		/// </summary>
		void EnableComp()
		{
			if (targetComp != null) {
				targetComp.enabled = true;
			}
			if (targetCol != null) {
				targetCol.isTrigger = true;
			}
			if (rigComp != null) {
				rigComp.isKinematic = true;
			}
			// Restoring and self-destruction make each helper instance one-shot.
			Destroy(this);
		}

	}
}
