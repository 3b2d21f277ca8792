/*
 * Repeats a Spine attack animation every attackRate seconds and switches a hitbox on and off from
 * the animation's events. Start schedules AttackF from one second on. The event handler enables
 * hitbox on attackEventName and disables it on attackDoneEvent.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace zendator
{
	public class HandHazard : MonoBehaviour
	{
		Spine.AnimationState state;
		[SpineAnimation] public string attackAnim, idleAnim;
		public float attackRate = 2f;

		public Collider2D hitbox;
		[SpineEvent] public string attackEventName = "Attack";
		[SpineEvent] public string attackDoneEvent = "AttackDone";

		// Use this for initialization
		void Start()
		{

			state = GetComponent<SkeletonAnimation>().state;
			InvokeRepeating("AttackF", 1, attackRate);

			state.Event += delegate (TrackEntry trackEntry, Spine.Event e)
			{
				if (e.Data.Name == attackEventName)
				{
					hitbox.enabled = true;
				}

				if (e.Data.Name == attackDoneEvent)
				{
					hitbox.enabled = false;
				}
			};
		}

		public void AttackF()
		{
			// Both animations are queued on track 1 behind whatever is playing there, ending in a
			// looping idle. AttackSet instead replaces the current track-1 animation at once.
			state.AddAnimation(1, attackAnim, false, 0f);
			state.AddAnimation(1, idleAnim, true, 0f);
		}

		public void AttackSet()
		{
			state.SetAnimation(1, attackAnim, false);
			state.AddAnimation(1, idleAnim, true, 0f);
		}
	}
}
