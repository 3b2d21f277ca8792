/*
 * Fires a pooled projectile along this object's negative right axis on the physics step after
 * Shoot is called. Shoot takes the pooled object at once and stores the launch in act. FixedUpdate
 * runs act once, which zeroes velocity, places and activates the object, applies the force, sets
 * its z rotation to zUp, and resets act to a no-op.
 */
using UnityEngine;
using MoreMountains.Tools;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tactical;
using System;

namespace zendator
{
    public class ShootInDirection : MonoBehaviour
    {
        SimpleObjectPooler _pool;
        Action act = () => { };
        bool shotQueued;

        public float zUp = 129.059f;

        // Use this for initialization
        void Start()
        {
            _pool = GetComponent<SimpleObjectPooler>();
        }

        public void Shoot(float _shotForce)
        {
            GameObject currentInstance = _pool.GetPooledGameObject();
            Rigidbody2D rb = currentInstance.GetComponent<Rigidbody2D>();

            // A second Shoot before the next step replaces the stored launch, so only the latest
            // call fires.
            act = () =>
            {
                rb.velocity = Vector2.zero;
                currentInstance.transform.position = transform.position;
                currentInstance.SetActive(true);

                Vector3 dir = -transform.right;

                rb.AddForce(dir * _shotForce);
                currentInstance.transform.eulerAngles = new Vector3(0, 0, zUp);
                act = () => { };
            };

            shotQueued = true;
        }

        void FixedUpdate()
        {
            if (shotQueued)
            {
                shotQueued = false;
                act();
            }
        }
    }
}
