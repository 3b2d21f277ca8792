/*
 * One slot of the item grid. It shows an item's icon and a lock overlay, and when selected it
 * records its item in the static _selectedItem, which GatchaPopupReplace reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using MoreMountains;

namespace zendator.items
{
    public class UpdateItem : MonoBehaviour
    {
        public static ItemBase _selectedItem;
        public ItemBase _item;
        public Image icon;

        public GameObject _lock;
        public GameObject _lockedPopup;
        void Start()
        {
            // A slot left empty in the scene waits for DoUpdate instead of failing.
            if (_item == null)
            {
                return;
            }
            ChangeIcon();
        }
        public void Selected()
        {
            _selectedItem = _item;
        }
        void ChangeIcon()
        {
            icon.sprite = _item.icon;
            // Initialize runs before _ulock.purchased is read, so the lock state is current. A
            // locked item swaps the slot's popup to the locked one.
            _item.Initialize();
            _lock.SetActive(!_item._ulock.purchased);

            if (!_item._ulock.purchased)
            {
                GetComponent<Ricimi.PopupOpener>().popupPrefab = _lockedPopup;
            }
        }
        public void DoUpdate(ItemBase itm)
        {
            this._item = itm;
            ChangeIcon();
        }
    }
}
