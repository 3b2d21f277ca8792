// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service, not rebuilt. Initialize
// calls the listener back with a controller that sells nothing: no purchase is ever paid here.
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension {
    public interface IPurchasingModule { }

    public abstract class AbstractPurchasingModule : IPurchasingModule { }
}

namespace UnityEngine.Purchasing {
    public class StandardPurchasingModule : AbstractPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder {
        public bool useCloudCatalog;

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) {
            return new ConfigurationBuilder();
        }
    }

    public abstract class UnityPurchasing {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            // This stub calls OnInitialized at once, within this call, with a store that sells
            // nothing. Unity IAP instead initializes asynchronously and may call
            // OnInitializeFailed.
            listener.OnInitialized(new UnpaidStore(), new UnpaidStore());
        }

        class UnpaidStore : IStoreController, IExtensionProvider { }
    }

    public interface IStoreController { }

    public interface IExtensionProvider { }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition {
        public string id { get; private set; }

        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product {
        public ProductDefinition definition { get; private set; }

        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class PurchaseEventArgs {
        public PurchaseEventArgs(Product purchasedProduct) { }
    }

    public enum PurchaseProcessingResult { Complete }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, Unknown
    }
}
