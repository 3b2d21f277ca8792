/*
 * Fires a pooled projectile in a random upward direction on the physics step after Next is called.
 * Next only sets flag f. FixedUpdate clears f and calls Shoot, so several Next calls within one
 * step give one shot.
 */
using UnityEngine;
using MoreMountains.Tools;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tactical;
using MoreMountains.CorgiEngine;
using UniRx;

namespace zendator
{
    public class Grenedeer : MonoBehaviour
    {
        SimpleObjectPooler _pool;
        public bool f;

        public Vector2 _v1 = new Vector2(1, 1f), _v2 = new Vector2(-1, 1);
        public float _shotForce = 2f;

        // Use this for initialization
        void Start()
        {
            _pool = GetComponent<SimpleObjectPooler>();
        }

        void Shoot()
        {
            // x is drawn between _v1.x and _v2.x, while y is always _v1.y. For example, x 0.5 and
            // y 1 normalize to about (0.45, 0.89) before being scaled by _shotForce.
            var xV = Random.Range(_v1.x, _v2.x);
            Vector2 dir = new Vector2(xV, _v1.y);
            dir.Normalize();

            GameObject currentInstance = _pool.GetPooledGameObject();
            currentInstance.SetActive(true);
            var rb = currentInstance.GetComponent<Rigidbody2D>();

            currentInstance.transform.position = transform.position;

            rb.velocity = dir * _shotForce;
        }

        public void Next()
        {
            f = true;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void FixedUpdate()
        {
            if (f)
            {
                f = false;
                Shoot();
            }
        }
    }
}
