/*
 * Copies source's icon, title, description and price into its UI fields only when DoUpdate is
 * called; changes to source show after the next call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace zendator.items {
    /// <summary>
    /// One store row: shows source.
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
            // The price shows as plain digits, e.g. 250 as "250".
            price.text = source.price.ToString();
        }
    }
}
