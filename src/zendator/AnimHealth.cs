/*
 * Extends the Corgi Engine Health with Spine animations, a pause of the BehaviorTree on damage,
 * and an optional death from falling. A hit that leaves health above zero disables the tree and
 * re-enables it delayToDisable seconds later. On death, DestroyObject cancels that pending resume,
 * stops gravity and motion, plays the death animation and deactivates the object delayToHide
 * seconds later. Revive restores the idle animation, gravity and the tree, and it resets the fall
 * flags. FixedUpdate checks for a lethal fall only after firstWait has been cleared, one second
 * after Initialization or Revive.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using MoreMountains.CorgiEngine;
using Spine.Unity;

namespace zendator
{
	public class AnimHealth : Health
	{
		[Header("Animation Config")]
		public SkeletonAnimation _skel;

		public bool setCorgiToZeroGrav;

		public SpineAnimData _aniIdle;
		public SpineAnimData _aniAttack;
		public SpineAnimData _aniDie;

		public UnityEngine.Events.UnityEvent takeDamage;
		public bool dieOnFall= false;

		private bool reachedTM = false;
		private bool stopped = false;

		protected override void Initialization()
		{
			base.Initialization();
			reachedTM = false;
			stopped = false;
			Invoke("WaitDone", 1);
		}

		/// <summary>
		/// Blocks the fall check in FixedUpdate until WaitDone runs one second later. Revive sets
		/// it again, so a drop just after reviving is not counted.
		/// </summary>
		private bool firstWait = true;
		void WaitDone()
		{
			firstWait = false;
		}

		public float delayToDisable = 1f;
		public float delayToHide = 5f;

		public override void Kill()
		{
			base.Kill();
		}

		public override void Damage(int damage, GameObject instigator, float flickerDuration, float invincibilityDuration)
		{
			base.Damage(damage, instigator, flickerDuration, invincibilityDuration);

			// A lethal hit returns here and leaves the tree as it is.
			if (CurrentHealth <= 0)
			{
				return;
			}

			StopBT();
			Invoke("ResumeBT", delayToDisable);



			// Zero damage still pauses the tree, but it keeps the horizontal force.
			if (damage == 0)
			{
				return;
			}
			_controller.SetHorizontalForce(0f);
		}

		public override void Revive()
		{
			base.Revive();
			Invoke("WaitDone", 1);

			if (_aniIdle !=null)
			{
				_aniIdle.Play(_skel);
			}
			print(this.gameObject.name);

			if (_controller != null)
			{
				_controller.GravityActive(true);
			}

			var bT = GetComponent<BehaviorTree>();
			if (bT != null)
			{
				bT.enabled = true;
			}

			reachedTM = false;
			stopped = false;
			firstWait = true;
		}

		void ResumeBT()
		{
			if (GetComponent<BehaviorTree>() == null)
			{
				return;
			}
			GetComponent<BehaviorTree>().enabled = true;
		}

		void StopBT()
		{
			if (GetComponent<BehaviorTree>() == null)
			{
				return;
			}
			GetComponent<BehaviorTree>().enabled = false;
		}

		protected override void DestroyObject()
		{
			Invoke("Dest", delayToHide);
			// A ResumeBT pending from an earlier hit must not wake the tree of the dead body.
			CancelInvoke("ResumeBT");
			_controller.ResetParameters();
			_controller.GravityActive(false);
			_controller.SetForce(Vector2.zero);

			if (_aniDie == null)
			{
				return;
			}
			_aniDie.Play(_skel);
			// The tree is disabled here only when _aniDie is set, because the early return skips
			// this line.
			GetComponent<BehaviorTree>().enabled = false;
		}

		void Dest()
		{
			this.gameObject.SetActive(false);
		}

		public float terminalVelocity = 1f;

		/// <summary>
		/// Falling faster than terminalVelocity (its size, either sign) sets reachedTM, for example
		/// Speed.y of -3 with the default 1. The next grounded frame then deals damage equal to
		/// CurrentHealth.
		/// </summary>
		void FixedUpdate()
		{
			if (firstWait)
			{
				return;
			}
			if (dieOnFall)
			{
				if (_controller.Speed.y < -Mathf.Abs(terminalVelocity) && !reachedTM)
				{
					reachedTM = true;
				}
				if (reachedTM && (_controller.State.IsGrounded))
				{
					Damage(this.CurrentHealth, this.gameObject, 0f, 0f);
				}
			}
		}
	}
}
