/*
 * Implements the Corgi Engine Respawnable interface with an empty OnPlayerRespawn, so respawns
 * reach it but change nothing.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator
{
    public class NotifyRespawn : MonoBehaviour, Respawnable
    {
        public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
        {

        }
    }
}
