/*
 * When the player respawns, logs this object's name and restarts the chosen Spine animation,
 * looping, on the configured track of the assigned skeleton.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using MoreMountains.CorgiEngine;

namespace zendator
{
    public class PlaySpineAnimOnRespawn : MonoBehaviour, Respawnable
    {
	[Spine.Unity.SpineAnimation]
	public string _dataToPlay;
        public int _track;
        public SkeletonAnimation _skel;


    public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
    {
	 	print(gameObject.name);
	     _skel.state.SetAnimation(_track, _dataToPlay, true);
 
   }
}
}
