/*
 * On each playerDied event, takes a screenshot after delay seconds, but only when LifeManager
 * reports exactly one life at that moment.
 */
using MoreMountains.Tools;
using System;
using UnityEngine;
using UniRx;

namespace zendator
{
    public class TakeScreenshotOnDeath : MonoBehaviour
    {

        // Use this for initialization
        public TakeSmallScreenshot shot;
        public float delay;
        void Start()
        {
            Singleton<StrangeEventManager>.Instance.playerDied.Subscribe(g =>
            {
                TakeShot();
            });
        }

        public void TakeShot()
        {
            if(Singleton<LifeManager>.Instance._life == 1)
            {
                // Invoke looks the method up by its name, so renaming TS silently stops the shot.
                Invoke("TS",delay);
            }
        }
        void TS()
        {
            shot.StartShot();
        }
    }
}
