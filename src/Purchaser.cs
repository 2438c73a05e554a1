using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;             // Required to enable Receipt Validation obfuscator
using UnityEngine.Purchasing.Extension;

/// <summary>
/// Connects Unity IAP for four non-consumable products and records ownership in PlayerPrefs under
/// each product id (1 = owned). A product's buy button is hidden once that product is owned.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component. A later instance skips
    /// InitializePurchasing while it is set.
    /// </summary>
    private static IStoreController m_StoreController;          
    private static IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Each string is the product id, the store id on both App Store and Google Play, and the
    /// PlayerPrefs key. Changing it in the Inspector changes all three, and ownership saved under
    /// the old key is no longer read.
    /// </summary>
    public string kProductNameApple_1 = "com.jp.zombiexr.fireaxe";
    public string kProductNameApple_2 = "com.jp.zombiexr.bosses";
    public string kProductNameApple_3 = "com.jp.zombiexr.rocket600";
    /// <summary>
    /// Owning product 4 implies owning products 1 to 3. Start and ProcessPurchase both write 1 to
    /// their keys.
    /// </summary>
    public string kProductNameApple_4 = "com.jp.zombiexr.enableall";

    string[] appleProducts = { "com.jp.zombiexr.fireaxe",
                                "com.jp.zombiexr.bosses" ,
                                "com.jp.zombiexr.rocket600",
                                "com.jp.zombiexr.enableall" };

    string[] androidProducts = { "com.jp.zombiexr.fireaxe",
                                "com.jp.zombiexr.bosses" ,
                                 "com.jp.zombiexr.rocket600",
                                 "com.jp.zombiexr.enableall" };

    public IAPListener m_Listener = null;

    public GameObject buyButtonBossesGO;
    public GameObject buyButtonGO;
    public GameObject buyButtonRESTORE;
    public GameObject buyButton600RocketGO;

    public GameObject buyAllButtonGO;

    private AudioSource clickSound;
    public AudioClip clickSoundClip;

    public GameObject waitingWindow;

    ///iphoneX marging
    public GameObject resize_doc;

    private ConfigurationBuilder builder;

    void Start()
    {
        //iPhonex marging
        float ratio = (Screen.height * 1.0f) / (Screen.width * 1.0f);
        // Tall portrait screens only. For example, 2436 / 1125 ≈ 2.17 falls inside the band, while
        // 16:9 (1.78) does not.
        if ((2.1 < ratio) && (ratio < 2.2))
        {
            Debug.Log("iPhone X");
            // make button offset for iPhoneX
            RectTransform rt = resize_doc.GetComponent<RectTransform>();
            // Shifts the panel 80 local units down on those screens.
            rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y - 80.0f, rt.localPosition.z);
        }

        // Added at runtime, so every buy and restore handler relies on Start having run first.
        clickSound = gameObject.AddComponent<AudioSource>();
        clickSound.clip = clickSoundClip;

        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        // GetInt returns 0 for a missing key, so a product never bought reads as not owned.
        if (PlayerPrefs.GetInt(kProductNameApple_1) == 1)
        {
            buyButtonGO.SetActive(false);
        }

        if (PlayerPrefs.GetInt(kProductNameApple_2) == 1)
        {
            buyButtonBossesGO.SetActive(false);
        }

        if (PlayerPrefs.GetInt(kProductNameApple_3) == 1)
        {
            buyButton600RocketGO.SetActive(false);
        }

        if (PlayerPrefs.GetInt(kProductNameApple_4) == 1)
        {
            buyButton600RocketGO.SetActive(false);
            buyButtonBossesGO.SetActive(false);
            buyButtonGO.SetActive(false);
            buyAllButtonGO.SetActive(false);

            // Copying the "all" ownership into the single keys lets the three-key checks treat
            // everything as owned.
            PlayerPrefs.SetInt(kProductNameApple_1, 1);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt(kProductNameApple_2, 1);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt(kProductNameApple_3, 1);
            PlayerPrefs.Save();
        }

        // Buying the three singles separately also hides the buy-all button.
        if (PlayerPrefs.GetInt(kProductNameApple_1) == 1 && PlayerPrefs.GetInt(kProductNameApple_2) == 1 && PlayerPrefs.GetInt(kProductNameApple_3) == 1)
        {
            buyAllButtonGO.SetActive(false);
        }
        hideWaitingWindow();

    }

    /// <summary>
    /// Same rule as the end of Start. It runs after each single purchase so buy-all disappears once
    /// the third one lands.
    /// </summary>
    void checkAllBuyed()
    {
        if (PlayerPrefs.GetInt(kProductNameApple_1) == 1 && PlayerPrefs.GetInt(kProductNameApple_2) == 1 && PlayerPrefs.GetInt(kProductNameApple_3) == 1)
        {
            buyAllButtonGO.SetActive(false);
        }
    }

    void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        Debug.Log("InitializePurchasing");

        // Create a builder, first passing in a suite of Unity provided stores.
        builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductNameApple_1, ProductType.NonConsumable, new IDs {
        { kProductNameApple_1, AppleAppStore.Name },
        { kProductNameApple_1, GooglePlay.Name },
        });
        builder.AddProduct(kProductNameApple_2, ProductType.NonConsumable, new IDs {
        { kProductNameApple_2, AppleAppStore.Name },
        { kProductNameApple_2, GooglePlay.Name },
        });

        builder.AddProduct(kProductNameApple_3, ProductType.NonConsumable, new IDs {
        { kProductNameApple_3, AppleAppStore.Name },
        { kProductNameApple_3, GooglePlay.Name },
        });

        builder.AddProduct(kProductNameApple_4, ProductType.NonConsumable, new IDs {
        { kProductNameApple_4, AppleAppStore.Name },
        { kProductNameApple_4, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        Debug.Log("InitializePurchasing 2");
        // Asynchronous. IsInitialized stays false until OnInitialized runs, so buy and restore
        // calls before then only log a failure.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are assigned together in OnInitialized.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void toWaitPurshuase()
    {
        waitingWindow.SetActive(true);

        // Closes the window after 10 seconds even if no store callback arrives. ProcessPurchase,
        // OnPurchaseFailed and the restore callback can close it sooner.
        Invoke("hideWaitingWindow", 10.0f);

    }
    public void hideWaitingWindow()
    {
        waitingWindow.SetActive(false);
    }

    public void toBuyProduct()
    {
        toWaitPurshuase();
        clickSound.Play();
        BuyProductID(kProductNameApple_1);
    }
    public void toBuyBossesProduct()
    {
        toWaitPurshuase();
        clickSound.Play();
        BuyProductID(kProductNameApple_2);
    }

    public void toBuy600RocketProduct()
    {
        toWaitPurshuase();
        clickSound.Play();
        BuyProductID(kProductNameApple_3);
    }

    public void toBuyAllProduct()
    {
        toWaitPurshuase();
        clickSound.Play();
        BuyProductID(kProductNameApple_4);
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            m_StoreController.InitiatePurchase(productId);
            // The purchase request has already been sent at this point. This lookup only selects
            // the log message.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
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

    /// <summary>
    /// PlayerPrefs key set to 1 when an Apple restore finishes.
    /// </summary>
    static string buyButtonRESTOREValue = "fireaxerestored";
    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // The waiting window opens even when the restore stops early below. The 10-second timer
        // then closes it.
        toWaitPurshuase();
        clickSound.Play();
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
                // Written for both a true and a false result, so it marks that a restore ran, not
                // that anything was restored.
                PlayerPrefs.SetInt(buyButtonRESTOREValue, 1);
                PlayerPrefs.Save();
                hideWaitingWindow();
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


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }



    /// <summary>
    /// Unity IAP calls this for new purchases and for every product replayed by a restore. Each
    /// branch saves the flag before hiding buttons, so a restore leaves the same state as a
    /// purchase.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        hideWaitingWindow();
        // A non-consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kProductNameApple_1, StringComparison.Ordinal))
        {
            // The logged value is read before SetInt, so it shows the state before this purchase.
            Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id + " " + kProductNameApple_1 + " BUYED " + PlayerPrefs.GetInt(kProductNameApple_1));
            PlayerPrefs.SetInt(kProductNameApple_1, 1);
            PlayerPrefs.Save();
            buyButtonGO.SetActive(false);
            checkAllBuyed();
        }
        // A non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductNameApple_2, StringComparison.Ordinal))
        {
            Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id + " " + kProductNameApple_2 + " BUYED " + PlayerPrefs.GetInt(kProductNameApple_2));
            PlayerPrefs.SetInt(kProductNameApple_2, 1);
            PlayerPrefs.Save();
            buyButtonBossesGO.SetActive(false);
            checkAllBuyed();
        }
        // A non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductNameApple_3, StringComparison.Ordinal))
        {
            Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id + " " + kProductNameApple_3 + " BUYED " + PlayerPrefs.GetInt(kProductNameApple_3));
            PlayerPrefs.SetInt(kProductNameApple_3, 1);
            PlayerPrefs.Save();
            buyButton600RocketGO.SetActive(false);
            checkAllBuyed();
        }

        // A non-consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, kProductNameApple_4, StringComparison.Ordinal))
        {
            Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id + " " + kProductNameApple_4 + " BUYED " + PlayerPrefs.GetInt(kProductNameApple_4));
            PlayerPrefs.SetInt(kProductNameApple_4, 1);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt(kProductNameApple_1, 1);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt(kProductNameApple_2, 1);
            PlayerPrefs.Save();

            PlayerPrefs.SetInt(kProductNameApple_3, 1);
            PlayerPrefs.Save();
            buyButton600RocketGO.SetActive(false);
            buyButtonBossesGO.SetActive(false);
            buyButtonGO.SetActive(false);
            buyAllButtonGO.SetActive(false);
        }
        else
        {
            // Or ... an unknown product has been purchased by this user. Fill in additional products here....
            Debug.Log("ProcessPurchase: FAIL. Unrecognized product: " + args.purchasedProduct.definition.id);
        }


        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Is useful when saving purchased products to the cloud, 
        // and when that save is delayed. 
        if (m_Listener != null)
        {
            // An assigned IAPListener decides whether the store treats the transaction as
            // finished. The flag above is already saved either way.
            return m_Listener.ProcessPurchase(args);
        }
        else
        {
            // Returned only after the flag is saved. With no listener the store is told the
            // purchase is fully handled.
            return PurchaseProcessingResult.Complete;
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        hideWaitingWindow();
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        if (m_Listener != null)
        {
            m_Listener.OnPurchaseFailed(product, failureReason);
        }
        else
        {
            // Logged only when no IAPListener is assigned. Otherwise the failure is passed on
            // without logging here.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
