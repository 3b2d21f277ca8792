/*
 * Makes one inventory row draggable. InitData copies an Item's fields and calls UpdateData, which
 * fills the UI and follows the vault item's in-use value. A drag is refused while the item is in
 * use; otherwise a vault token for the item is held for the drag and released when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MoreMountains.Tools;
using UniRx;
using FullInspector;

namespace dalritec{
public class InventoryDragMe : DragMe {
	LenseToken token;
	[Header ("Object Refrences")]
	public Color fadeColor;
	public Image myImg;
	public Text titleTxt;
	public Text descrTxt;

	[Header ("Inventory Data")]
	public string myName;
	public string uid;
	public string title;
	public string descr;
	public Sprite sprite;

	bool enableState;
	CompositeDisposable garbage = new CompositeDisposable();
	public override void OnBeginDrag (PointerEventData eventData){
		// The item is looked up by uid, so InitData must have set uid before any drag.
		var item = PlayerVault.Instance.GetItem(uid);
		if (item.inUse.GetValue()) {
			return;
		}

		base.OnBeginDrag(eventData);

		// The token is taken only after the base drag has started, so a refused drag holds none.
		token = PlayerVault.Instance.GetToken(uid);
	}
	public override void OnEndDrag (PointerEventData eventData){
		base.OnEndDrag (eventData);
		// Releases the token taken when the drag began; a refused drag took none.
		if(token != null)
			token.Remove();
	}
	public void InitData(Item itm){
		myName = itm.name;
		uid = itm.uId;
		title = itm.title;
		descr = itm.desc;
		sprite = itm.icon;

		UpdateData();

	}

	public void UpdateData(){
		myImg.sprite = sprite;
		titleTxt.text = title;
		descrTxt.text = descr;
		// Disposes the old subscription before making a new one, so repeated calls leave only one
		// listener.
		garbage.Dispose(); 
		garbage = new CompositeDisposable();

		PlayerVault.Instance.GetItem(uid).inUse.lenseChanged.Subscribe(b => {
			if (b) {
			}
			enableState = b;
		}).AddTo(garbage);
	}

	void Awake () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
		
	}

	void OnDisable(){
		// This ends the in-use subscription; only another UpdateData call makes a new one.
		garbage.Dispose();
	}

}
}
