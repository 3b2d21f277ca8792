/*
 * Shows a consumable action item as a button. ChangePower binds a MetaComponent, shows its icon
 * and reveals the button; each press uses the item and takes one from its count. RetrunComp gives
 * a still-visible item back to the player's inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

namespace dalritec {
public class ActionItemBtn : ButtonConnectBase {

	public Image _icon;
	MetaComponent _comp;
	/// <summary>
	/// Calls Use and only then decrements, on the bound component itself. Example: ammount 1
	/// becomes 0 after one press, so the button hides. ChangePower must have run first to set
	/// _comp.
	/// </summary>
	public override void ButtonHit (){
		_comp.Use();
		_comp.ammount--;
		if(_comp.ammount <= 0){
			gameObject.SetActive(false);
		}
	}

	public void ChangePower (MetaComponent comp){
		_comp = comp;
		_icon.sprite = comp.Icon;
		gameObject.SetActive(true);
	}

	void OnEnable(){

	}

	void OnDisable(){
	}

	public void RetrunComp () {
		// An active button means the item was not used up, since ButtonHit hides it once the count
		// reaches zero.
		if(gameObject.activeSelf){
			PlayerVault.Instance.AddItemToInventory(_comp.myName);
		}
	}

}
}
