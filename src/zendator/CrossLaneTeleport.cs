/*
 * Teleports as its base Teleporter does, then has the LaneManager singleton enable the finder
 * matching laneNumber and disable all other lanes.
 */
using UnityEngine;
using UnityEngine.Events;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator
{
    public class CrossLaneTeleport : Teleporter
    {
        [Header("Lane Settings")]
        public int laneNumber;
        protected override void Teleport(Collider2D collider)
        {
            base.Teleport(collider);
            Singleton<LaneManager>.Instance.ChangeLane(laneNumber);
        }
    }
}
