using System;
using UnityEngine;
using UnityEngine.Purchasing;


namespace CompleteProject
{
    /// <summary>
    /// Unity IAP store listener. Purchases never complete synchronously: results arrive later
    /// through ProcessPurchase or OnPurchaseFailed, and setup results through OnInitialized or
    /// OnInitializeFailed.
    /// </summary>
    public class Purchaser : MonoBehaviour, IStoreListener
    {

        /// <summary>
        /// General product IDs shared by the builder and ProcessPurchase. ProcessPurchase matches
        /// them ordinally, so case and spelling must agree exactly.
        /// </summary>
        public static string kProductIDConsumable = "consumable";
        public static string kProductIDNonConsumable = "nonconsumable";
        public static string kProductIDSubscription = "subscription";


        /// <summary>
        /// These are static, so every Purchaser instance and every later scene shares one store
        /// connection once OnInitialized has run.
        /// </summary>
        private static IStoreController m_StoreController; 
        private static IExtensionProvider m_StoreExtensionProvider; 


        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.fendatorgames.Robodefence";

        private static Action<bool> m;

        void Start()
        {
            // The controller is only set inside OnInitialized, so until that callback arrives this
            // check does not stop InitializePurchasing from running again.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        /// <summary>
        /// Registers every product before a single Initialize call. A product missing here can
        /// never be found by BuyProductID.
        /// </summary>
        public void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            
            builder.AddProduct(kProductIDConsumable, ProductType.Consumable);

            // Coin pack IDs must match the strings tested in ProcessPurchase and the "coins{n}k"
            // IDs built by PurchaserHandler.
            builder.AddProduct("coins1k", ProductType.Consumable);

            builder.AddProduct("coins2k", ProductType.Consumable);

            builder.AddProduct("coins6k", ProductType.Consumable);

            builder.AddProduct("coins10k", ProductType.Consumable);

            builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

            // On Google Play this product is sold under the store-specific ID. Callers still buy
            // and match it by the general ID "subscription".
            builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){{ kProductNameGooglePlaySubscription, GooglePlay.Name },});

            // This call returns at once. This instance receives the listener callbacks.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// OnInitialized sets both references together, so either one being null means the store is
        /// not ready.
        /// </summary>
        private bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyConsumable(string id)
        {
            // Buy the consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(id);
        }


        public void BuyNonConsumable()
        {
            // Buy the non-consumable product using its general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            BuyProductID(kProductIDNonConsumable);
        }


        public void BuySubscription()
        {
            // Buy the subscription product using its the general identifier. Expect a response either 
            // through ProcessPurchase or OnPurchaseFailed asynchronously.
            // Notice how we use the general product identifier in spite of this ID being mapped to
            // custom store-specific identifiers above.
            BuyProductID(kProductIDSubscription);
        }


        /// <summary>
        /// Silently does nothing beyond a log when the store is not ready or the product is unknown
        /// or unavailable. Callers get no return value.
        /// </summary>
        private void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }


        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer || 
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }


        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Debug.Log("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;
        }


        /// <summary>
        /// Failure is only logged. The controller stays null, so every later Buy or Restore call
        /// logs "Not initialized".
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


        /// <summary>
        /// Grants rewards by ordinal ID match: "consumable" adds 100, and "coins1k", "coins2k",
        /// "coins6k" and "coins10k" add 1000, 2000, 6000 and 10000. Coins go to the static
        /// PlayerStats.Money, which PlayerStats.Start overwrites with startMoney.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // A consumable product has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                // The consumable item has been successfully purchased, add 100 coins to the player's in-game score.
                PlayerStats.Money += 100;
            }
            //1000 coins 
            else if(String.Equals(args.purchasedProduct.definition.id, "coins1k", StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerStats.Money += 1000;
                // Only the coin packs show a confirmation modal. The "consumable" branch adds its
                // 100 coins without one.
                ModalService.instance.Modal("Purchase Successfull", 1000 + " coins have been Added");
            }
            //2000 coins
            else if(String.Equals(args.purchasedProduct.definition.id, "coins2k", StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerStats.Money += 2000;
                ModalService.instance.Modal("Purchase Successfull", 2000 + " coins have been Added");
            }
            //6000 coins
            else if(String.Equals(args.purchasedProduct.definition.id, "coins6k", StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerStats.Money += 6000;
                ModalService.instance.Modal("Purchase Successfull", 6000 + " coins have been Added");
            }
            //10000 coins
            else if(String.Equals(args.purchasedProduct.definition.id, "coins10k", StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                PlayerStats.Money += 10000;
                ModalService.instance.Modal("Purchase Successfull", 10000 + " coins have been Added"); 
            }
            // Or ... a non-consumable product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
                // The non-consumable and subscription branches only log and grant nothing in this
                // method.
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Or ... a subscription product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Or ... an unknown product has been purchased by this user.
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
            // and when that save is delayed.
            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// Logs the store-specific ID, which for the subscription on Google Play differs from the
        /// general ID used to buy it.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", 
                product.definition.storeSpecificId, failureReason));
        }
    }
}
