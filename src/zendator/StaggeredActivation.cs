/*
 * Deactivates every listed object at Start, then activates them one at a time in list order, one
 * every enableOneEvery seconds, and stops repeating after the last one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace zendator
{
    public class StaggeredActivation : MonoBehaviour
    {
		public List<GameObject> ObjList = new List<GameObject>();

        public float enableOneEvery = 2f;

        /// <summary>
        /// Index of the next object to activate; it is never reset, so after all are active a
        /// re-enable only cancels the repeat at its first tick.
        /// </summary>
        private int _index;

        // Use this for initialization
        void Start()
        {
            ChangeState(false);
        }

        private void ChangeState(bool state)
        {
            foreach(GameObject obj in ObjList)
            {
                obj.SetActive(state);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void EnableOne()
        {
            if (_index == ObjList.Count)
            {
                CancelInvoke();
                return;
            }
            ObjList[_index].SetActive(true);
            _index++;
        }




        void OnEnable()
        {

            InvokeRepeating("EnableOne", enableOneEvery, enableOneEvery);
        }

        void OnDisable()
        {
            CancelInvoke();
        }
    }
}
