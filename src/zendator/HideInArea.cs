/*
 * Hides HideAnimation objects that enter this trigger after a 0.1 second delay, and shows them
 * again as soon as they leave.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator
{
    public class HideInArea : MonoBehaviour
    {

        HideAnimation pendingHide;

        void OnTriggerEnter2D(Collider2D collider)
        {
            HideAnimation hide = collider.GetComponent<HideAnimation>();
            if (hide == null) { return; }
            // Only one pending object is kept. A second entry within 0.1 seconds replaces it, so
            // both scheduled DoHide calls act on the newer object.
            pendingHide = hide;

            Invoke("DoHide", 0.1f);
        }


        void DoHide()
        {
            pendingHide.Hide();
        }
        void OnTriggerExit2D(Collider2D collider)
        {
            HideAnimation hide = collider.GetComponent<HideAnimation>();
            if (hide == null) { return; }
            // Shows right away on exit, and a DoHide still pending for this object is dropped.
            if (hide == pendingHide) { CancelInvoke("DoHide"); }
            hide.Show();
        }
    }

}
