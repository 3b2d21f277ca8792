/*
 * Holds an intro and a win dialogue for the scene; hasIntroDialog and hasOutroDialog are true only
 * when the matching dialogue is assigned and its Count is above zero, and hasOutroDialog reads
 * winDialouge.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Purchasing;
using FullInspector;
using UnityEngine.UI;

namespace zendator {
    public class CutsceneManager: Singleton<CutsceneManager> {
        public Dialouge introDialouge;
        public Dialouge winDialouge;


        public bool hasIntroDialog {
            get {
                if(introDialouge == null)
                    return false;

                return introDialouge.Count > 0;
            }
        }
        public bool hasOutroDialog {
            get {

                if(winDialouge == null)
                    return false;

                return winDialouge.Count > 0;
            }
        }

        void Start() {

        }
    }
}
