/*
 * On each playerSpawned event from StrangeEventManager, removes this object. It destroys the
 * object, or only deactivates it when disableInstead is set.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UniRx;

namespace zendator
{
    public class DestroyOnRespawnEvent : MonoBehaviour
    {
        public bool disableInstead;

        // Use this for initialization
        void Start()
        {
            // AddTo ends the subscription when this GameObject is destroyed. A deactivated object
            // stays subscribed, and a later event just sets it inactive again.
            Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(u =>
            {
                if (disableInstead)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                }
            }).AddTo(gameObject);
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }
    }
}
