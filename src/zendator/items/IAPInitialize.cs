using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UniRx;
namespace zendator.items{
        /// <summary>
        /// Plain listener, not a MonoBehaviour. Constructing it starts Unity Purchasing
        /// initialization, with this object receiving the callbacks.
        /// </summary>
        public class IAPInitialize : IStoreListener
        {
                private IStoreController controller;          // The Unity Purchasing system.
                private IExtensionProvider extensions; // The store-specific Purchasing subsystems.
                
                public IAPInitialize()
                {
                        // Create a builder, first passing in a suite of Unity provided stores.
                        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                        // Products come from the cloud catalog rather than being added to the
                        // builder here.
                        builder.useCloudCatalog = true;
                        UnityPurchasing.Initialize(this, builder);
                }
                /// <summary>
                /// The store references are kept only after initialization succeeds. Until then
                /// they are null.
                /// </summary>
                public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
                {
                        // Purchasing has succeeded initializing. Collect our Purchasing references.
                        this.controller = controller;
                        this.extensions = extensions;

                }
                public void OnInitializeFailed(InitializationFailureReason error)
                {
                        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.

                }
                /// <summary>
                /// Every purchase is reported Complete straight away, so the store treats it as
                /// finished. No reward is granted here.
                /// </summary>
                public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
                {
                        // A consumable product has been purchased by this user.
            
                        return PurchaseProcessingResult.Complete;

                }
                public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
                {
                        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
                        // this reason with the user to guide their troubleshooting actions.
                    
                }
        }
}
