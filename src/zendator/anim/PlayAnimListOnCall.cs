/*
 * On Play, appends every name in animList to one track of this object's SkeletonAnimation, so they
 * play back to back in list order.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

namespace zendator.anim
{
	public class PlayAnimListOnCall : MonoBehaviour
	{

		[SpineAnimation]
		public string animation;
		public List<string> animList = new List<string>();
		public int _track;
		public bool _loop;
		protected SkeletonAnimation _skel;

		// Use this for initialization
		void Start ()
		{
			_skel = GetComponent<SkeletonAnimation> ();

		}



		public void Play()
		{
			foreach (var a in animList) 
			{
				_skel.state.AddAnimation (_track, a, _loop, 0);

			}
		}


	}
}
