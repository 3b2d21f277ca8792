/*
 * Opens popups by name. Each string pushed to popupEvent is matched against the GameObject names
 * in _popupList, and every match becomes _openPop's prefab and is opened through it. A name with
 * no match does nothing.
 */
using System;
using System.Collections.Generic;
using MoreMountains.Tools;
using Ricimi;
using UniRx;
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator.ui {
    public class RimiPopupManager: Singleton<RimiPopupManager> {

        public List<Popup> _popupList;
        public PopupOpener _openPop;


        public Subject<string> popupEvent = new Subject<string>();
        // Use this for initialization
        void Start() {
            popupEvent.Subscribe(n => {
                foreach(Popup p in _popupList) {
                    if(p.gameObject.name == n) {
                        _openPop.popupPrefab = p.gameObject;
                        _openPop.OpenPopup();
                    }
                }
            });
        }

        // Update is called once per frame
        void Update() {

        }


    }
}
