/*
 * Eases this object toward its target with SmoothDamp on each physics step, taking about
 * smoothTime to catch up. The public velocity field carries the speed between steps.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using Tools = MoreMountains.Tools;
namespace zendator
{
    public class SmoothFolow : MonoBehaviour
    {

        public Transform targetPosition;
        public Vector3 velocity = Vector3.zero;
        public float smoothTime = 0.5f;



        void Start()
        {

        }


        private void FixedUpdate()
        {
            // With no target set, it searches for the first player's DronePos child on every step
            // until one is found.
            if (targetPosition == null)
            {
                targetPosition = Tools.Singleton<LevelManager>.Instance.Players[0].transform.Find("DronePos");
            }

            transform.position = Vector3.SmoothDamp(transform.position, targetPosition.position, ref velocity, smoothTime);
        }


        void OnEnable()
        {

        }

        void OnDisable()
        {

        }


    }

}
