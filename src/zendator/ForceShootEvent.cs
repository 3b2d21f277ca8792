/*
 * The public Event method raises spawnPushProjectile, which ForceShoot answers by spawning its
 * projectile.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Tools = MoreMountains.Tools;


namespace zendator
{
    public class ForceShootEvent : MonoBehaviour
    {

        public void Event()
        {
            Tools.Singleton<StrangeEventManager>.Instance.spawnPushProjectile.OnNext(new Unit());
        }
    }


}
