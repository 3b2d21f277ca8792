using UnityEngine;
using UnityEngine.UI;

namespace zendator.items {
    /// <summary>
    /// One store row: shows source and buys it with the vault's money.
    /// </summary>
    public class StoreListing : MonoBehaviour {
        public ItemBase source;
        public Image icon;
        public Text title;
        public Text desc;
        public Text price;

        public void DoUpdate() {
            icon.sprite = source.icon;
            title.text = source.title;
            desc.text = source.desc;
            price.text = source.price.ToString();
        }

        /// <summary>
        /// Does nothing when the item is owned already or the vault holds too little money.
        /// </summary>
        public void Buy() {
            ResourcePacket cost = new ResourcePacket();
            cost.money = source.price;
            source.Initialize();
            if (source._ulock.purchased || !VaultManager.Instance.HasEnough(cost)) {
                return;
            }
            VaultManager.Instance.RemoveResourcesFromVault(cost);
            VaultManager.Instance.Save();
            source.PurchaseForZero();
        }
    }
}
