/*
 * Pairs each active display under the container with the achievement at the same index in the
 * manager's list. ProcessUpdate can be called again to refresh the displays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace zendator.ui
{
    public class AchievementListUpdate : MonoBehaviour
    {
        public Transform _container;       

        // Use this for initialization
        void Start()
        {
            ProcessUpdate();
        }
        public void ProcessUpdate()
        {

            UpdateAchievementDisplay[] children = _container.GetComponentsInChildren<UpdateAchievementDisplay>();
            List<Achievement> achList = PersistentSingleton<AchievementManager>.Instance.GetList();
            int achPlacement = 0;
            foreach (UpdateAchievementDisplay child in children)
            {
                // The list must have at least as many entries as there are displays; any extra
                // achievements are not shown.
                child.UpdateAch(achList[achPlacement]);
                achPlacement++;
            }
        }
    }
}
