/*
 * Shows the vault's money in a text label. The label is refreshed when the component is enabled,
 * then about every half second by re-running OnEnable from Update.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace zendator
{
    public class Balance : MonoBehaviour
    {
        public Text money;
        public Text Gems;
        private float elapsed;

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
            elapsed += Time.deltaTime;
            if (elapsed > 0.5f)
            {
                OnEnable();
                // Elapsed is reset to zero rather than reduced by 0.5, so each refresh lands on
                // the first frame past half a second, about 0.52 s at 60 fps.
                elapsed = 0;
            }
        }
    }
}
