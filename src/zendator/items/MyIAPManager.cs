/*
 * Turns store purchase results into game effects. A success looks up the product id in a table of
 * coin rewards built in Start, adds that money to the vault, saves, and opens the success popup. A
 * failure maps the reason to a message in the static failureReason, then opens the failure popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using MoreMountains.Tools;
using Ricimi;
namespace zendator.items{
	public class MyIAPManager : MonoBehaviour {
		/// <summary>
		/// Static so that IAPFailReason, which is created with the failure popup, can read the
		/// message in its Start.
		/// </summary>
		public static string failureReason = string.Empty;
		
		public PopupOpener success;
		public PopupOpener fail;
		Dictionary<string, int> productIdToRewardAmmt = new Dictionary<string, int>();
		void Start () {
			productIdToRewardAmmt.Add("com.stranger.legend",1000000);
			productIdToRewardAmmt.Add("com.stranger.bigking",250000);
			productIdToRewardAmmt.Add("com.starnger.champ",100000);
			productIdToRewardAmmt.Add("com.stranger.basic",50000);
			productIdToRewardAmmt.Add("com.stranger.starter",10000);

		}
		public void OnPurchaseComplete (Product i) {
			print("Awarding :" + i.definition.id);
			// An id missing from the table throws KeyNotFoundException here, before any reward is
			// added or saved.
			int ammount = productIdToRewardAmmt[i.definition.id];
			ResourcePacket packet = new ResourcePacket();
			packet.money = ammount;
			VaultManager.Instance.AddResourcesToVault(packet);
			VaultManager.Instance.Save();
			success.OpenPopup();
		}
		public void OnPurchaseFailed (Product i, PurchaseFailureReason p) {
			switch (p)
			{
				case PurchaseFailureReason.ExistingPurchasePending:
					failureReason = "A purchase was already in progress when a new purchase was requested.";
					break;
				case PurchaseFailureReason.PaymentDeclined:
					failureReason = "There was a problem with the payment. Declined.";
					break;
				case PurchaseFailureReason.ProductUnavailable:
					failureReason = "The product is not available to purchase on the store.";
					break;
				case PurchaseFailureReason.PurchasingUnavailable:
					failureReason = "The purchasing system is unavailable.";
					break;
				case PurchaseFailureReason.SignatureInvalid:
					failureReason = "Signature validation of the purchase's receipt failed.";
					break;
				case PurchaseFailureReason.Unknown:
					failureReason = "An Unknown problem occured.";

					break;
				case PurchaseFailureReason.UserCancelled:
					failureReason = "The user opted to cancel rather than proceed with the purchase.";
					break;
				default:
					failureReason = "An Unknown problem occured.";
					break;
			}
			// The message is stored before the popup opens, so the popup shows the new reason
			// rather than the previous one.
			fail.OpenPopup();
		}
	}
}
