/*
 * Flips the DirectionalRunManager's run direction whenever any collider enters this trigger, with
 * no filtering by layer or tag.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Tools = MoreMountains.Tools;

namespace zendator
{
    public  class SwitchForwardDirection : MonoBehaviour
    {

        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            Tools.Singleton<DirectionalRunManager>.Instance.Flip();


        }
    }

}
