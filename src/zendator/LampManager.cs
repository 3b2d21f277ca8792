using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using DG.Tweening;
using NaughtyAttributes;
using UniRx;

namespace zendator {
    public class LampManager: Singleton<LampManager> {
        private int lampsCollected = 0;

        public int lampsForLife = 24;
        public MoreMountains.Tools.ObjectPooler pool;
        public float timeToWait = 5f;

        public List<GameObject> turnOff = new List<GameObject>();
        public List<GameObject> turnOn = new List<GameObject>();


        public List<GameObject> isExchanged = new List<GameObject>();

        private CountDownTimer timer;

        private Subject<CountDownTimer> sendTimer = new Subject<CountDownTimer>();
        private IDisposable viewChange;


        public GameObject Spwan() {
            return pool.GetPooledGameObject();
        }

        void Start() {
            // On convertCoins, turnOn objects are shown and turnOff objects hidden, and a new
            // timeToWait-second timer starts; when the latest timer runs out they are swapped back.
            Singleton<StrangeEventManager>.Instance.convertCoins.Subscribe(u => {
                ChangeState(true);
                var mine = timer = new CountDownTimer(timeToWait);
                timer.timePassed.Subscribe(t => { if(timer == mine) Revert(); });
                UpdateTimer();
            });


            //exchanged process only runs for child vars
            foreach(GameObject i in isExchanged) {
                // Every isExchanged object gets the same revert time and receives each new timer
                // through sendTimer.
                ExchangeOnEvent eoe = i.EnsureComponentB<ExchangeOnEvent>();
                eoe.revertTime = timeToWait;

                sendTimer.Subscribe(t => {
                    eoe.UpdateTimer(t);
                });
            }
        }

        void UpdateTimer() {
            sendTimer.OnNext(timer);
            // The timer runs only while the visible view is "Hud"; any other view pauses it. One
            // subscription serves the latest timer.
            if(viewChange != null) viewChange.Dispose();
            viewChange = HUDManager.Instance.viewChangeEvent.Subscribe(u => {
                string n = HUDManager.Instance.viewVisible;
                SetComponentState(n == "Hud");
            });
            timer.Resume();
            // The camera is given the same timer instance, so it follows the same pauses.
            CameraAnimation.Instance.UpdsideDownPortalOpen(timer);



        }


        private void SetComponentState(bool state) {
            if(state) {
                timer.Resume();
            } else {
                timer.Pause();
            }
        }

        private void Revert() {
            ChangeState(false);

        }

        /// <summary>
        /// true shows turnOn and hides turnOff; false does the reverse.
        /// </summary>
        private void ChangeState(bool state) {
            foreach(var g in turnOff) {
                g.SetActive(!state);
            }
            foreach(var g in turnOn) {
                g.SetActive(state);
            }
        }

        public void StopCountDown() {
            CancelInvoke();
        }

    }
}
