/*
 * Hides or shows the target object by setting its active state through the public Hide and Show
 * methods.
 */
using UnityEngine;

namespace zendator 
{
    public class HideAnimation : MonoBehaviour
    {
        public GameObject target;

        public void Hide()
        {
            State(false);
        }


        public void Show()
        {
            State(true);
        }

        void State(bool state)
        {
            target.SetActive(state);
        }
    }

}
