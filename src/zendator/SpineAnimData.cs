/*
 * Describes one Spine animation to play on a given track. When Play runs, it also applies optional
 * extras: a timed track clear, a reset to setup pose, and a chained follow-up played by another
 * SpineAnimData.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System;

namespace zendator
{
	public class SpineAnimData : MonoBehaviour
	{
		public string animName;
		public bool loop;
		public int trackNum;
		public bool requreRePose;
		public SpineAnimData animToRePoseAs;
		public int animObjectIndex;
		public SpineAnimData followedBy;
		public bool clearTrack;
		public float clearTime = 1;
		private Action clear;

		public bool isPlaying { get; set; }

		public void Play( SkeletonAnimation anim)
		{
			
			
			var t = anim.state.SetAnimation ( trackNum, animName, loop);

			if ( clearTrack )
			{
				// The skeleton is captured in a closure because Invoke cannot pass arguments to
				// InvClear.
				clear = ()=>{ ClearTrack( anim ); };
				Invoke("InvClear", clearTime);
			}


            if ( requreRePose )
            {
                anim.Skeleton.SetToSetupPose();
            }

			if ( followedBy != null )
			{
				followedBy.Follow( anim );
			}
			
			
		}

		private void InvClear()
		{
			clear();
		}

		private void ClearTrack( SkeletonAnimation anim)
		{
			anim.state.ClearTrack( trackNum );

		}
		
		
		protected void Follow( SkeletonAnimation anim)
		{
			// Uses this object's own trackNum and loop, not the leader's.
			var t = anim.state.AddAnimation ( trackNum, animName, loop,0.1f);
			
			
		}
		
		
		public void Stop( SkeletonAnimation anim)
		{
			anim.state.ClearTracks();
		}
		
	}
	
   
	
}
