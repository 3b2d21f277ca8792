using System;
using MoreMountains.Tools;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace zendator {
    /// <summary>
    /// Speech bubble of the character on this object. Put AdjustFadeForDialog on the box, so the
    /// HUDs fade while it shows.
    /// </summary>
    public class ShowCharacterDialog: MonoBehaviour {
        public GameObject box;
        public Text text;
        public float lifeOfDialougeBox = 3f;
        public Action requestMoreDialog;
        private CutsceneDialougeCharacters speaker;

        void Awake() {
            Singleton<StrangeEventManager>.Instance.lineSaid.Subscribe(l => speaker = l.characterSpeaking).AddTo(gameObject);
        }

        /// <summary>
        /// Shows the line for lifeOfDialougeBox seconds, but only when this character says it.
        /// </summary>
        public void ShowDialog(string s) {
            if(speaker != GetComponent<CharacterDialog>().whatIAm)
                return;
            Show(s);
            CancelInvoke("ClearDialog");
            Invoke("ClearDialog", lifeOfDialougeBox);
        }

        public void ShowDialogPress(string s) {
            if(s == string.Empty)
                ClearDialog();
            else
                Show(s);
        }

        public void ClearDialog() {
            box.SetActive(false);
        }

        /// <summary>
        /// A tap on the bubble (its button) closes it and asks for the next line.
        /// </summary>
        public void Tap() {
            ClearDialog();
            if(requestMoreDialog != null)
                requestMoreDialog();
        }

        private void Show(string s) {
            text.text = s;
            box.SetActive(true);
        }
    }
}
