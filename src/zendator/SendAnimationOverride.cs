/*
 * Publishes the configured PlayerAnimOverride on the event manager's animationOverride stream each
 * time Send is called.
 */
using UnityEngine;
using MoreMountains.Tools;
using zendator.anim;

namespace zendator
{
    public class SendAnimationOverride : MonoBehaviour
    {
        public PlayerAnimOverride aniOverride;

        public void Send()
        {

            Singleton<StrangeEventManager>.Instance.animationOverride.OnNext(aniOverride);

        }
    }
}
