using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace dalritec{
public class InventoryDropMe : DropMe {
	int pntrId;
	LenseToken token;

	public Button btn;
	Sprite oldSprite;

	/// <summary>
	/// Frees whatever this slot held before taking a token for the dropped item, so a slot holds at
	/// most one token. A drop that is not an inventory item leaves the slot as it was.
	/// </summary>
	public override void OnDrop (PointerEventData data) {
		if(GetSprite (data) == null)return;
		base.OnDrop(data);
		if(receivingImage == null)return;

		Release();

		token = PlayerVault.Instance.GetToken(GetData(data));
		receivingImage.sprite = GetSprite (data);

		btn.enabled = true;
	}
	public override void OnPointerEnter (PointerEventData data) {
		base.OnPointerEnter(data);
		if(containerImage == null) return;

		var sprt =  GetSprite(data);
		if(sprt){ containerImage.color = highlightColor;
		}
	}
	public override void OnPointerExit (PointerEventData data) {
		base.OnPointerExit(data);
	}

	/// <summary>
	/// Puts back the sprite captured in OnEnable.
	/// </summary>
	public void Release(){
		if(token != null)
			token.Remove();
		
		receivingImage.sprite = oldSprite;
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
		// Captures the slot's empty-state sprite, before any item is dropped, so Release can restore it.
		if(token == null)
			oldSprite = receivingImage.sprite;
	}

	/// <summary>
	/// Expects the dragged object to carry an InventoryDragMe.
	/// </summary>
	string GetData (PointerEventData data) {
		return data.pointerDrag.GetComponent<InventoryDragMe> ().uid;
	}

	/// <summary>
	/// Returns null when nothing is dragged or the dragged object is not an inventory item, so only
	/// items highlight the slot.
	/// </summary>
	Sprite GetSprite (PointerEventData data) {
		var itemDraggedObj = data.pointerDrag;
		if (itemDraggedObj == null)
			return null;

		var draggedObj = itemDraggedObj.GetComponent<InventoryDragMe> ();
		if(draggedObj == null)
			return null;

		return draggedObj.sprite;
	}
}
}
