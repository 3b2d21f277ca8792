/*
 * A singleton that, on each playerSpawned event, sets time to 0. One second later it records the
 * first player's x position in xOnSpawn.
 */
using UnityEngine;
using MoreMountains.Tools;
using UniRx;
using MoreMountains.CorgiEngine;

namespace zendator
{
    public class TimeSinceLastSpawn : Singleton<TimeSinceLastSpawn>
    {
        public float time
        {
            get; private set;
        }

        public float xDist
        {
            get; private set;
        }

        float xOnSpawn;

        void Start()
        {
            Singleton<StrangeEventManager>.Instance
            .playerSpawned.Subscribe(u =>
            {
                time = 0f;
                Invoke("GetPlayerX", 1);
            });
        }

        void GetPlayerX()
        {
            // Reads Players[0], so LevelManager needs at least one player one second after the
            // spawn.
            xOnSpawn = LevelManager.Instance.Players[0].transform.position.x;
        }
    }
}
