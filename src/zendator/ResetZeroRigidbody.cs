/*
 * Stops this object's 2D physics body from moving, both linear and spinning, whenever the player
 * respawns.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator
{
    public class ResetZeroRigidbody : MonoBehaviour, Respawnable
    {
        private Rigidbody2D _rigid;
        // Use this for initialization
        void Start()
        {
            // Stays null when the object has no Rigidbody2D, so each respawn only logs the
            // object's name.
            _rigid = GetComponent<Rigidbody2D>();
        }

        public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
        {
            if (_rigid == null)
            {
                print("[ResetZero] no rigidbody set" + " - " + gameObject.name);
                return;
            }
            // Position is left as it is.
            _rigid.velocity = Vector2.zero;
            _rigid.angularVelocity = 0f;
        }
    }
}
