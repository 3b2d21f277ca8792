/*
 * Half a second after Start, opens the popup once if CountStars.autoLoadPopup is set.
 */
using UnityEngine;
using MoreMountains.Tools;
using Ricimi;

namespace zendator.ui
{
    public class AutoLoadPopup : MonoBehaviour
    {
        public PopupOpener popup;
        // Use this for initialization
        void Start()
        {
            print("LSDHL");
            Invoke("Wait", 0.5f);
        }
        public void Wait()
        {
            if (CountStars.autoLoadPopup)
            {
                // The flag is cleared before opening, so the popup does not open again on a later
                // load.
                CountStars.autoLoadPopup = false;
                popup.OpenPopup();
            }
        }
        void Update()
        {

        }
    }
}
