/*
 * Scales an object up with the distance it has moved since it was enabled. OnEnable records the
 * start position and sets _minScale. On each physics step past _startAtDist, the scale is lerped
 * from _minScale to _maxScale across the _startAtDist to _maxDist range.
 */
using UnityEngine;

namespace zendator
{
    public class ScaleOnDistanceTravled : MonoBehaviour
    {
        [Header("Distance")]
        public float _startAtDist = 1;
        public float _maxDist = 7;

        [Header("Scale")]
        public Vector2 _minScale = Vector2.one;
        public Vector2 _maxScale = Vector2.one;
        public Vector2 _startPos;



        protected float Distance { get { return Vector2.Distance(_startPos, transform.position); } }
        /// <summary>
        /// With the range 1 to 7, a distance of 4 gives 0.5. InverseLerp clamps, so any distance
        /// beyond 7 stays at 1.
        /// </summary>
        protected float LerpDist { get { return Mathf.InverseLerp(_startAtDist, _maxDist, Distance); } }


        protected bool process;

        //Reset from pool
        void OnEnable()
        {
            _startPos = transform.position;

            transform.localScale = Vector2.Lerp(_minScale, _maxScale, 0);
        }

        void OnDisable()
        {
            process = false;
        }


        void FixedUpdate()
        {
            process = _startAtDist < Distance;

            if (process)
            {
                transform.localScale = Vector2.Lerp(_minScale, _maxScale, LerpDist);
            }

        }


    }

}
