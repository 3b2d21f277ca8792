using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace zendator
{
    public class Balance : MonoBehaviour
    {
        public Text money;
        public Text Gems;
        private float f;

        void OnEnable()
        {
            ResourcePacket resources = PersistentSingleton<VaultManager>.Instance.resources;

            money.text = resources.money.ToString();
        }

        void Update()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            f += Time.deltaTime;
            if (f > 0.5f)
            {
                OnEnable();
                f = 0;
            }
        }
    }
}
