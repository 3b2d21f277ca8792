/*
 * A singleton that holds one LaneColliderFinder per lane. ChangeLane enables the finder whose
 * laneNumber equals the argument and disables every other one. Start marks the finder at index
 * startLane as the initial lane. startLane is a list index here, not a laneNumber.
 */
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;

namespace zendator
{
    public class LaneManager : Singleton<LaneManager>
    {
        public int startLane;
        public List<LaneColliderFinder> finders = new List<LaneColliderFinder>();

        void Start()
        {
            if (finders.Count == 0)
            {
                print("-------------------------------Empty");
            }
            // Throws if startLane is outside the list, which includes the empty case reported just
            // above.
            finders[startLane].setInitalState = true;
            _instance = this;
            var res = FindObjectsOfType<LaneManager>().GetUpperBound(0);
            print("Lanemanagers Detected:" + res);
        }

        public void ChangeLane(int lane)
        {
            if (finders == null)
            {
                print(this.name+" Got null in LaneManager");
            }
            if (finders.Count == 0)
            {
                print(this.name + " Got Zero in LaneManager");
            }
            foreach (var itm in finders)
            {
                itm.SetLane(itm.laneNumber == lane);
            }
        }

        /// <summary>
        /// Clears the singleton reference and removes this component, so the manager does not
        /// outlive being disabled.
        /// </summary>
        void OnDisable()
        {
            _instance = null;
            Destroy(this);
        }
    }
}
