/*
 * Plays the Spine animations aliased to the cosmetics that the level resource manager lists to
 * run, at Start and again on each cosmetic update event. At Start the serialized parallel lists
 * keyList and valueList are rebuilt into alias, and Add and Remove change all three together. Each
 * matched animation gets its own track from BASETRACK upward, and each PlayQueue call queues one
 * of them.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using System.Collections.Generic;
using MoreMountains.Tools;
using UniRx;


namespace zendator
{
	public class PlayCosmetic : MonoBehaviour
	{
		[SpineAnimation]
		public string play;

		public CosmeticId cosid;
		protected SkeletonAnimation _skel;


		/// <summary>
		/// With two matched cosmetics, the first plays on track 4 and the second on track 5.
		/// </summary>
		private const int BASETRACK = 4;

		[SerializeField]
		protected List<CosmeticId> keyList = new List<CosmeticId>();

		[SerializeField]
		protected List<string> valueList  = new List<string>();

		public Dictionary<CosmeticId , string> alias = new Dictionary<CosmeticId, string> ();

		protected Queue<string> _animQ;
		protected Dictionary<string, int>_trackList;


		// Use this for initialization
		void Start ()
		{
			_skel = GetComponent<SkeletonAnimation> ();
			InitList ();

			Singleton<StrangeEventManager>.Instance.cosmeticUpdate.Subscribe (u => 
				{
					PlayAllCosmetics ();
				});
			PlayAllCosmetics ();

		}

		private void PlayAllCosmetics()
		{
			_animQ = new Queue<string> ();
			_trackList = new Dictionary<string, int> ();
			var count = 0;
			foreach (var cos in Singleton<InLevelResourceManager>.Instance.cosmeticsToRun) 
			{
				// An alias already queued is not queued again, so each animation plays on one track.
				if ( alias.ContainsKey (cos) && !_trackList.ContainsKey (alias[cos]) )
				{
					_animQ.Enqueue( alias[cos] );
					_trackList.Add( alias[cos] , count);
					// Counts only queued aliases, so unmatched cosmetics leave no gap in the track
					// numbers.
					count++;
				}
			}
			PlayQueue ();

		}

		private void PlayQueue()
		{
			if (_animQ.Count == 0) 
			{
				return;
			}
			var ani = _animQ.Dequeue ();
			PlayTrack (ani, false,false, _trackList [ani] + BASETRACK);
			Invoke ("PlayQueue", 0);
		}

		public void InitList()
		{
			alias.Clear ();
			for (int i = 0; i < keyList.Count; i++) 
			{
				// Pairs by index, so valueList needs at least as many entries as keyList, and a
				// repeated key makes Add throw.
				alias.Add (keyList [i], valueList [i]);
			}
		}

		public void Add( CosmeticId id, string ani )
		{
			alias.Add (id , ani);
			keyList.Add (id);
			valueList.Add(ani);
		}

		public void Remove( CosmeticId id)
		{
			var index = keyList.FindIndex (c => 
				{ 
					return c == id;
				});
				keyList.RemoveAt (index);
				valueList.RemoveAt (index);
				alias.Remove (id);

		}


		private void PlayTrack(string ani, bool loop,bool setAni = false, int track = 3)
		{
			float time = 0;
			if (setAni)
			{
				time = _skel.state.SetAnimation(track, ani, loop).TrackEnd;
			}
			else
			{
				time = _skel.state.AddAnimation(track, ani, loop, 0).TrackEnd;
			}
		}




	}


}
