/*
 * Switches between named screens. menuStates maps each view name to GameObjects, and AnimCg hides
 * every group, activates one, records its name in viewVisible and fires viewChangeEvent, which
 * LampManager reads. Instance is set in Awake, and a non-empty static _menuOverride replaces
 * firstScene before the first view is shown.
 */
using System.Collections.Generic;
using FullInspector;
using MoreMountains.Tools;
using NaughtyAttributes;
using UnityEngine;
using UniRx;
using MoreMountains.CorgiEngine;

namespace zendator {
    public class HUDManager: BaseBehavior {

        public static HUDManager Instance {
            get { return instance; }
        }

        public static string _menuOverride = string.Empty;

        private static HUDManager instance;

        //HUD stats
        public Dictionary<string, List<GameObject>> menuStates;

        public string firstScene;
        [HideInInspector]
        public string viewVisible;

        private string delay; // for cg Anim delay

		public float animDur = .5f;
		public Subject<Unit> viewChangeEvent = new Subject<Unit>();

        void Awake() {
            instance = this;
        }

        void Start() {
            SetUnseen();

            if(!string.IsNullOrEmpty(_menuOverride))
                firstScene = _menuOverride;
            
            AnimCg(firstScene);
        } 

        void SetUnseen() {
            foreach(KeyValuePair<string, List<GameObject>> entry in menuStates) {
                List<GameObject> list = entry.Value;
                list.ForEach(d => d.SetActive(false));

            }
        }

        public void AnimCg(string mName) {
            SetUnseen();
            viewVisible = mName;
            // Empty or unknown names fall back to firstScene, so firstScene must be a key in
            // menuStates or the lookup below throws.
            if(string.IsNullOrEmpty(mName))
                viewVisible = firstScene;
            if(!menuStates.ContainsKey(viewVisible))
                viewVisible = firstScene;
            print(viewVisible);
            List<GameObject> list = menuStates[viewVisible];
            list.ForEach(d => d.SetActive(true));
		    viewChangeEvent.OnNext(new Unit());

        }

        //for calling Invoke in button to delay
        public void AnimCg(string mName, float time) {
            // Only one pending name is kept: AnimCg("Shop", 1) then AnimCg("Hud", 0.5) shows Hud
            // at 0.5 s and Hud again at 1 s.
            Invoke("DelayAnim", time);
            delay = mName;
        }

        // invoke for cg Anim with delay .. 
        void DelayAnim() {
            AnimCg(delay);
        }
    }
}
