/*
 * Plays Spine animations on one track of the SkeletonAnimation fetched in Start, when called from
 * events or other scripts. The Play variants append to that track's queue, and the PlayNow
 * variants replace the current entry. The parameterless variants then queue _animToFollow unless
 * it is empty. The string overloads play the given name with _loop.
 */
using UnityEngine;
using Spine.Unity;
using MoreMountains.CorgiEngine;

namespace zendator
{
	public class PlayAnimOnCall : MonoBehaviour
	{
		[Header ("Main")]
		[SpineAnimation]
		public string _anim;


		public int _track;
		public bool _loop;
		public bool _loopToFollow;
		protected SkeletonAnimation _skel;
		[Header ("Follows Main")]
		[SpineAnimation]
		public string _animToFollow =string.Empty;

		// Use this for initialization
		void Start ()
		{
			_skel = GetComponent<SkeletonAnimation> ();

		}



		public void Play()
		{
			// Calls made before Start, or when no SkeletonAnimation is present, do nothing.
			if (_skel == null) 
			{
				return;
			}
			_skel.state.AddAnimation(_track, _anim,_loop,0);

			if (_animToFollow != string.Empty) 
			{
				_skel.state.AddAnimation(_track, _animToFollow, _loopToFollow, 0);
			}

		}
		public void PlayNow()
		{
			if (_skel == null) 
			{
				return;
			}
			_skel.state.SetAnimation (_track, _anim, _loop);

			if (_animToFollow != string.Empty) 
			{
				_skel.state.AddAnimation(_track, _animToFollow, _loopToFollow, 0);
			}
		}

		public void Play(string playThis)
		{
			if (_skel == null) 
			{
				return;
			}
			_skel.state.AddAnimation(_track, playThis, _loop, 0);
		}

		public void PlayNow(string playThis)
		{
			if (_skel == null) 
			{
				return;
			}
			_skel.state.SetAnimation (_track, playThis, _loop);
		}

		public void PlayNowNoLoop()
		{
			if (_skel == null) 
			{
				return;
			}
			// Ignores _loop and _loopToFollow, so both entries play once.
			_skel.state.SetAnimation(_track, _anim, false);
			if (_animToFollow != string.Empty) 
			{
				_skel.state.AddAnimation(_track, _animToFollow, false, 0);
			}

		}


	}
}
