/*
 * On Start, replaces each occurrence of stringToLookFor in the label with the static amount that
 * LevelPopupInformation stored, e.g. "Collect {0}" becomes "Collect 30".
 */
using UnityEngine;
using UnityEngine.UI;
using zendator.ui;

namespace PopupReplace
{
    public class PopupReplace : MonoBehaviour
    {
        public Text text;
        public string stringToLookFor = "{0}";
        // Use this for initialization
        void Start()
        {
            string ammount = LevelPopupInformation.ammount;
            string newText = text.text.Replace(stringToLookFor, ammount);
            text.text = newText;
        }
    }
}
