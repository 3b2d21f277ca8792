/*
 * On Start, fills the popup's title, description and icon from the item last chosen through
 * UpdateItem.Selected, which must be set before this popup starts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace zendator.items{
	public class GatchaPopupReplace : MonoBehaviour {
		public Text title;
		public Text desc;
		public Image icon;
		public string stringToLookFor = "{0}";
		// Use this for initialization
		void Start () {
			ItemBase _selected = UpdateItem._selectedItem;
			
            title.text = _selected.title;
			desc.text = _selected.desc;
			icon.sprite = _selected.icon;

		}
	}
}
