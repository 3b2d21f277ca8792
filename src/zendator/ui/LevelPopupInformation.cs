/*
 * In Awake, finds the first requirement of the configured type in the selected level scene and
 * stores its value in the static ammount, which PopupReplace substitutes into its text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace zendator.ui{
	public class LevelPopupInformation : MonoBehaviour {
        public GameObject hasBeenDone;
        public StarRequrementManager.Reqirement requirement;
        public static string ammount;
        // Use this for initialization
        void Awake()
        {
            // Awake runs before PopupReplace's Start, so the value is ready when the text is
            // built.
            Check();
        }

        public void Check()
        {
          
            LevelScene scene = SelectLevel.levelScene;
            // If no requirement matches, the static keeps whatever an earlier popup stored.
            foreach (StarRequrementManager.ReqData rData in scene.requirements)
            {
                if (rData.type == requirement)
                {
                  
                    ammount = rData.value.ToString();
                    break;
                }
            }
        }


		// Update is called once per frame
		void Update () {
			
		}
	}
}
