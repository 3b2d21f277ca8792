/*
 * Freezes one enemy for a given time. It pauses its Spine animations, turns off its behavior tree,
 * controller and listed colliders, stops path movement and its rigidbody, and places pooled ice at
 * freezeAnchor. Restore undoes each step, triggers the ice's animation and returns the ice to the
 * pool a second later. A second freeze during the first only extends the timer.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using Spine.Unity;
using MoreMountains.Tools;

namespace zendator.powers
{
	public class FreezeEnemy : MonoBehaviour 
	{
		public SkeletonAnimation anim;
		public List<SkeletonAnimation> animList;

		/// <summary>
		/// Main animation's time scale saved by StopTime and put back by ResumeTime.
		/// </summary>
		float timescale;

		public List<Collider2D> colList = new List<Collider2D>();

		public PathMovement pathMove;
		/// <summary>
		/// Path speed saved when frozen so Restore can put it back.
		/// </summary>
		float pathSpeed;
		public Transform freezeAnchor;
		Transform ice;
		public Rigidbody2D _rigid;

		public void Trigger(float time)
		{
			if (IsInvoking ("Restore")) {
				// Already frozen: the new freeze only restarts the timer, so the saved speeds stay.
				CancelInvoke ("Restore");
				Invoke ("Restore",time);
				return;
			}
			StopTime ();
			Invoke ("Restore",time);
			// Only the first component of each type on this object is switched off.
			SetCompState<BehaviorDesigner.Runtime.BehaviorTree> (false);
			SetCompState<CorgiController> (false);
			SetCompState<Collider2D> (colList,false);
			SpawnIce();

			if (pathMove != null) {
				pathSpeed = pathMove.Speed;
				pathMove.Speed = 0;
			}
			if (_rigid != null) {
				// Kinematic with zero velocity holds the body in place until Restore makes it
				// dynamic again.
				_rigid.isKinematic = true;
				_rigid.velocity = Vector2.zero;
			}
		}
			
		void Restore()
		{
			ResumeTime ();
			SetCompState<BehaviorDesigner.Runtime.BehaviorTree> (true);
			SetCompState<CorgiController> (true);
			SetCompState<Collider2D> (colList,true);
			// The ice stays for 1 second after thawing while its animation plays, then returns to
			// the pool.
			Invoke("ReturnIce",1f);
			ice.GetComponent<PlayAnimOnCall>().PlayNow();
			if (pathMove != null) {
				pathMove.Speed = pathSpeed;
			}
			if (_rigid != null) {
				_rigid.isKinematic = false;
			}
		}

		void StopTime()
		{
			// With no main animation, the extra list is left running too.
			if (anim == null) {
				return;
			}
			timescale = anim.timeScale;
			anim.timeScale = 0f;
			foreach(var a in animList)
			{
				a.timeScale = 0;
			}
		}

		void ResumeTime()
		{
			if (anim == null) {
				return;
			}
			anim.timeScale = timescale;
			foreach(var a in animList)
			{
				// The extra animations are set to 1, not to a saved value.
				a.timeScale = 1;
			}
		}

		void SpawnIce()
		{
			if (IsInvoking ("ReturnIce")) {
				// The last freeze's ice is still breaking: it goes back now, before ice is replaced.
				CancelInvoke ("ReturnIce");
				ReturnIce ();
			}
			// Pulled from the "Freeze" pool and reset to sit exactly on freezeAnchor.
			ice = Singleton<SpawningManager>.Instance.Spawn("Freeze").transform;
			ice.parent = freezeAnchor;
			ice.localPosition = Vector3.zero;
			ice.localScale = Vector3.one;
			ice.localRotation = Quaternion.identity;
			ice.gameObject.SetActive(true);
			DetectIfIceNeedsOverride();
		}

		void ReturnIce()
		{
			Singleton<SpawningManager>.Instance.Despawn(ice.gameObject);
		}

		void SetCompState<T>(bool state) where T : Behaviour
		{
			T c = GetComponent<T>();
			if (c != null) {
				c.enabled = state;
				print(c);
				print(c.enabled);
			}
		}

		void SetCompState<T> (List<T> list, bool state) where T : Behaviour
		{
			foreach (var c in list) {
				if (c != null) {
					c.enabled = state;
				}
			}
		}

		void DetectIfIceNeedsOverride()
		{
			var ovr = GetComponent<OverrideSpinePosInLayer>();
			if (ovr != null) {
				// An OverrideSpinePosInLayer on the enemy is given the ice's renderer to adjust.
				var rend = ice.GetComponent<MeshRenderer>();
				ovr._render = rend;
				ovr.DoOverride();
			}
		}
	}
}
