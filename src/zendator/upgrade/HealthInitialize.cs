using MoreMountains.Tools;
using UnityEngine;
using Tools = MoreMountains.Tools;

namespace zendator.upgrade 
{
    public class HealthInitialize : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            // Adds one life each time an object with this component starts.
            Tools.Singleton<LifeManager>.Instance.AddLife();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
