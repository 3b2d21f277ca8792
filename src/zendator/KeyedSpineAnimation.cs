/*
 * Plays one Spine animation once on track 0, then queues a looping idle animation to follow it on
 * the same track.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


namespace zendator
{
	public class KeyedSpineAnimation : MonoBehaviour
	{
		public SkeletonAnimation _ani;
		[SpineAnimation]
		public string anim;
		[SpineAnimation]
		public string idle;
		
		public void DoAction( )
		{
			_ani.state.SetAnimation(0, anim, false);
			_ani.state.AddAnimation (0, idle, true, 0);
			
		}
		

	}

}
