/*
 * Checks whether the vault holds at least cost money and raises PurchaseSuccess or PurchaseFailed
 * accordingly. This method removes nothing from the vault itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using MoreMountains.Tools;

namespace zendator.items{
    public class PurchaseWithCoins : MonoBehaviour {
        public UnityEvent PurchaseSuccess;
        public UnityEvent PurchaseFailed;
        public int cost;
        // Use this for initialization
        public void Purchase () {
            ResourcePacket costR = new ResourcePacket();
            costR.money = cost;

            if(PersistentSingleton<VaultManager>.Instance.HasEnough(costR))
            {
                // buy
                PurchaseSuccess.Invoke();

            }else
            {
                // fail
                PurchaseFailed.Invoke();
            }
            
        }
        
    }
}
