/*
 * Runs the configured UnityEvent once, delay seconds after Trigger is called, through Unity's
 * string-based Invoke.
 */
using UnityEngine;
using UnityEngine.Events;

namespace zendator
{    
    public class ActionAfterDelay : MonoBehaviour
    {
        public float delay;
        public UnityEvent evt;


        public void Trigger()
        {
            Invoke( "DoAction" , delay );
        }


        void DoAction()
        {
            evt.Invoke();
        }

    }
}
