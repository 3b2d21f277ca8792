/*
 * Lets the static DoOverride flag redirect one level start to overrideSpawn. Awake shows portal
 * only when the flag is set. It then hands overrideSpawn to LevelManager and clears the flag, so
 * the following load spawns as usual.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator
{
    public class OverrideLevelStart : MonoBehaviour
    {
        public static bool DoOverride;
        public CheckPoint overrideSpawn;
        public GameObject portal;

        void Awake()
        {
            portal.SetActive(DoOverride);
            if (!DoOverride)
            {
                return;
            }
            Singleton<LevelManager>.Instance.OverrideSpawn = overrideSpawn;

            DoOverride = false;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
