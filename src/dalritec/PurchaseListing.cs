/*
 * Fills a shop row for the item myName from the item database and price settings. Each buy checks
 * the player's balance, takes the price and adds the item, or opens a not-enough popup.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;
using FullInspector;

namespace dalritec {
public class PurchaseListing : MonoBehaviour {
	public string myName;
	public Image icon;
	public Text title;
	public Text descr;
	public Text coinPrice;
	public Text GemPrice;

	/// <summary>
	/// Looks the price up again on every read.
	/// </summary>
	Purchaseable Price {
		get { return EconomySettings.Instance.GetPrice(myName);}
	}

	public void DoUpdate () {
		var comp = ItemDb.Instance.GetMetaComp (myName);
		icon.sprite = comp.Icon;
		title.text = comp.myTitle;
		descr.text = comp.myDescr;
		
		var price = EconomySettings.Instance.GetPrice(myName);
		coinPrice.text = price.coin.ToString();
		GemPrice.text = price.gems.ToString();
	}

	public void BuyCoin (){
		// The check uses >=, so a balance equal to the price buys. Example: 50 coins against a
		// price of 50 leaves 0.
		if(PlayerVault.Instance.coins >= Price.coin){
			PlayerVault.Instance.RemCoin(Price.coin);
			PlayerVault.Instance.AddItemToInventory(myName);
		} else {
			MenuFlow.Instance.AnimCgPopup("NotEnoughCoin");
		}
	}
	public void BuyGem (){
		if(PlayerVault.Instance.gems >= Price.gems){
			PlayerVault.Instance.RemGem(Price.gems);
			PlayerVault.Instance.AddItemToInventory(myName);
		} else {
			MenuFlow.Instance.AnimCgPopup("NotEnoughGem");
		}
	}
	void ShowNotEnough () {
	
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable(){
		
	}

	void OnDisable(){
		
	}
}
}
