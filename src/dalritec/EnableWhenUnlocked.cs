/*
 * Tints this object's Image by whether myData's unlock has been purchased. The tint is set each
 * time the object is enabled and again on every menu view change, so it follows purchases made
 * while the menu stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MoreMountains.Tools;
using MoreMountains.HighroadEngine;
using FullInspector;
using UniRx;
using zendator.items;

namespace dalritec {
public class EnableWhenUnlocked : MonoBehaviour {
	public ItemBase myData;
	public Color defaultColor = Color.white;
	public Color lockedColor = Color.white;
	// Use this for initialization
	void Start () {
		var img = GetComponent<Image>();

		MenuFlow.Instance.viewChangeEvent.Subscribe (u => {
			// Initialize runs before _ulock is read, so the purchase flag is current on each view
			// change.
			myData.Initialize();
			if(myData._ulock.purchased){
				img.color = defaultColor;
			} else {
				img.color = lockedColor;
			}
		});
	}

	void OnEnable(){
		var img = GetComponent<Image>();
		myData.Initialize();
		if(myData._ulock.purchased){
			img.color = defaultColor;
		} else {
			img.color = lockedColor;
		}
	}
	void OnDisable(){

	}



}
}
