/*
 * When the trigger fires, parents the triggering collider's transform to this object, then
 * unparents it _release seconds later.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator
{
    public class AttatchToPlatform : TriggerBase
    {
        bool attached;

        public float _release = 1f;
        public override void TriggerEnter()
        {
            base.TriggerEnter();
            attached = true;
            _collider.transform.parent = this.transform;
            Invoke("Release", _release);
        }

        void Release()
        {
            // Sets the parent to null, not back to the parent it had before.
            _collider.transform.parent = null;
        }
    }
}
