/*
 * Counts lives, mirrors the count on the _UiLife icons and opens the _windowName view when it
 * reaches zero. Event subscriptions start one second after Start. From then on, each playerSpawned
 * removes a life, playerDied stores the player object for later reactivation, and ignoreNextDeath
 * adds a life without refreshing the icons.
 */
using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using DG.Tweening;
using NaughtyAttributes;
using UniRx;

namespace zendator {
    public class LifeManager: Singleton<LifeManager> {
        public int _life;
        private int max;
        public string _windowName = "Lose";
        public List<GameObject> _UiLife;
        private GameObject player;
        // Use this for initialization
        void Start() {
            Invoke("Delayed", 1f);
            ShowLife();
        }

        void Delayed() {
            Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(c => {
                RemoveLife();
            });
            Singleton<StrangeEventManager>.Instance.playerDied.Subscribe(g => {
                player = g;

            });
            Singleton<StrangeEventManager>.Instance.ignoreNextDeath.Subscribe(g => {
                // Example: with 3 lives, ignoreNextDeath makes 4 while the icons still show 3, and
                // the next spawn brings it back to 3.
                AddLiveHidden();
            });

            // max is whatever _life holds at this moment and is the base for AddLifeHalf.
            max = _life;
        }

        public void SetLife(int life) {
            if(life < 1)
                return;

            _life = life;
            ShowLife();
        }

        public void AddLife() {
            _life++;
            ShowLife();
            if(player != null)
                player.SetActive(true);
        }
        public void AddLifeHalf() {
            // Integer halving: max 5 gives 2, and max 1 gives 0, which opens the lose view.
            _life = Mathf.FloorToInt(max / 2);
            ShowLife();
            if(player != null)
                player.SetActive(true);
        }
        public void AddLiveHidden() {
            _life++;
        }

        /// <summary>
        /// Icon i is shown while i &lt; _life, so 2 lives with 3 icons shows the first two. Only
        /// exactly zero opens the window, and that step relies on player having been stored by
        /// playerDied.
        /// </summary>
        private void ShowLife() {
            int i = 0;
            foreach(GameObject o in _UiLife) {
                o.SetActive(i < _life);
                i++;
            }
            if(_life == 0) {
                HUDManager.Instance.AnimCg(_windowName);
                player.SetActive(false);
            }
        }

        public void RemoveLife() {
            _life--;
            ShowLife();
            print("LSKDHFSLKDHFLSHDF");

        }

    }
}
