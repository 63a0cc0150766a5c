/*
 * Sells each playable character as a non-consumable in-app product through Unity IAP and unlocks
 * it when the store reports a purchase. Start registers one product per character, and Unity IAP
 * then calls back OnInitialized, ProcessPurchase, OnPurchaseFailed or OnInitializeFailed on this
 * object as its IStoreListener. A purchase runs from InitiatePugPurchase to the store and back to
 * ProcessPurchase. That method validates the receipt on iOS and Google Play, unlocks the
 * character, posts telemetry and raises the success and complete events. The store controller is
 * only assigned in OnInitialized, so the product queries depend on initialization having
 * succeeded. Failure and restore results appear in popups that are found by name in the scene and
 * cached.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing.Security;
using I2.Loc;

[AddComponentMenu("Unity IAP/Demo")]
public class IAPManager : MonoBehaviour,IStoreListener {
    
    public delegate void OnPugPurchased();
    public delegate void OnPugPurchasedSuccessfully();

    public static IAPManager instance;

    private IStoreController m_StoreController; 
    // Unity IAP's connection to a store.
    private IAppleExtensions m_AppleExtensions;  
    // Apple App Store-specific IStore extensions.
    private bool m_IsInitialized; 
    //App (Client) is connected to his Store
    private bool m_PurchaseInProgress; 
    // True if a purchase is being performed.
    public bool forceFail = false;

    public GameObject iapPurchaseFailedPopup;
    public Text iapPurchaseFailedPopupFailReason;
    public GameObject restorePopupOk;
    public GameObject restorePopupFail;
    private Product product;

    private Button restoreButton;

    // Receipt validation
    CrossPlatformValidator validator;
    private bool useReceiptValidation = false;
    private OnPugPurchased onCompleteMethod;
    private OnPugPurchasedSuccessfully onSuccessMethod;
    /// <summary>
    /// The custom accessors collect handlers in the private delegate fields so the class can invoke
    /// them directly. onCompleteMethod fires after every purchase result, success, invalid receipt
    /// or failure. onSuccessMethod fires only on the paths that unlock a character.
    /// </summary>
    public event OnPugPurchased OnPugPurchasedCompleteEvent
    {
        add { onCompleteMethod += value; }
        remove { onCompleteMethod -= value; }
    }
    public event OnPugPurchasedSuccessfully OnPugPurchasedSuccessfullyEvent
    {
        add { onSuccessMethod += value; }
        remove { onSuccessMethod -= value; }
    }
    /// <summary>
    /// Keeps the first instance as the shared one; any later copy destroys its whole GameObject.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Maps a lowercased character name to its store product ID. On Kindle, names containing
    /// pug_002 to pug_005 get an "a" suffix, so "pug_003" becomes "pug_003a"; every other name, and
    /// every name on other platforms, is returned unchanged. FirstLetterToUpper strips the suffix
    /// again when mapping back.
    /// </summary>
    private string GetFixedUpIapName(string iapName)
    {
        if(Control.instance.PlatformIsKindle())
        {
            if (iapName.Contains("pug_002"))
                return iapName + "a";
            if (iapName.Contains("pug_003"))
                return iapName + "a";
            if (iapName.Contains("pug_004"))
                return iapName + "a";
            if (iapName.Contains("pug_005"))
                return iapName + "a";
        }
        return iapName;
    }

    public void Start()
    {
        // Create a builder, first passing in a suite of Unity provided stores.
        StandardPurchasingModule module = StandardPurchasingModule.Instance();

        // The FakeStore supports: no-ui (always succeeding), basic ui (purchase pass/fail), and
        // developer ui (initialization, purchase, failure code setting). These correspond to
        // the FakeStoreUIMode Enum values passed into StandardPurchasingModule.useFakeStoreUIMode.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

        // Add every pug as a product.
        for (int i = 0; i < CharManager.instance.characters.Count; i++)
        {
            // The product ID is the lowercased character enum name passed through
            // GetFixedUpIapName, and the same string is used as the Mac App Store ID. For example,
            // a character Pug_002 registers "pug_002", or "pug_002a" on Kindle.
            builder.AddProduct(GetFixedUpIapName(CharManager.instance.characters[i].character.ToString().ToLower()), ProductType.NonConsumable,
               new IDs(){
                    { GetFixedUpIapName(CharManager.instance.characters[i].character.ToString().ToLower()), MacAppStore.Name }
                });
        }

        // The validator checks receipts against the Google Play and Apple key data and the app's
        // bundle identifier. It is only consulted when useReceiptValidation is true, which holds
        // for iPhone builds or when the Android store is Google Play.
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        useReceiptValidation = Application.platform == RuntimePlatform.IPhonePlayer || module.androidStore == AndroidStore.GooglePlay;
        // Initialization is asynchronous; the result arrives later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Caches the restore popups here so OnTransactionsRestored can show them.
        CacheRestoreIAPPopups();

        // Register for OnDeferred callback.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        // Initialization only counts as done when the store returned at least one product;
        // otherwise CanPugBePurchased keeps returning false.
        if (m_StoreController.products.all.Length > 0)
            m_IsInitialized = true;
    }

    private void CachePurchaseFailPopup()
    {
        if (!iapPurchaseFailedPopup)
        {
            // The popup is the first child of the object named IAP_Purchase_Failed. The reason
            // label is the second Text found beneath it, inactive objects included, so reordering
            // those Text children changes which label gets the message.
            iapPurchaseFailedPopup = GameObject.Find("IAP_Purchase_Failed").transform.GetChild(0).gameObject;

            if (iapPurchaseFailedPopup)
            {
                iapPurchaseFailedPopupFailReason = iapPurchaseFailedPopup.GetComponentsInChildren<Text>(true)[1];
            }
        }
    }

    public void CacheRestoreIAPPopups()
    {
        if (!restorePopupOk)
        {
            restorePopupOk = GameObject.Find("IAP_Restore_Ok").transform.GetChild(0).gameObject;
        }
        if (!restorePopupFail)
        {
            restorePopupFail = GameObject.Find("IAP_Restore_Fail").transform.GetChild(0).gameObject;
        }
    }

    /// <summary>
    /// Lazily finds the failure popup, then activates it with the given message; if the popup still
    /// can't be found, nothing is shown.
    /// </summary>
    private void ShowPurchaseFailPopup(string textToShow)
    {
        if (iapPurchaseFailedPopup == null)
        {
            CachePurchaseFailPopup();
        }

        if (iapPurchaseFailedPopup)
        {
            iapPurchaseFailedPopup.SetActive(true);
            iapPurchaseFailedPopupFailReason.text = textToShow;
        }
    }

    /// <summary>
    /// Clears the in-progress flag first so another purchase can start. It returns Complete on
    /// every path, valid receipt or not, so Unity IAP treats the transaction as finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        CachePurchaseFailPopup();

        Debug.Log ("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log ("Receipt: " + e.purchasedProduct.receipt);

        m_PurchaseInProgress = false;
        int price = 0;
        // Formats the localized price as currency with no decimals and parses it back to an int,
        // e.g. 0.99 in a US culture becomes "$1" and then 1. If parsing fails, price stays 0.
        int.TryParse(e.purchasedProduct.metadata.localizedPrice.ToString("C0"), NumberStyles.Currency, CultureInfo.CurrentCulture, out price);
        // "-1" is sent to telemetry when no receipt entry supplies a non-empty transaction ID.
        string transID = "-1";

        // Unity IAP's validation logic is only included on these platforms.
        if (useReceiptValidation)
        {
            Debug.Log ("Attempting to validate receipt...");
            try
            {
                // On Google Play, result will have a single product Id.
                // On Apple stores receipts contain multiple products.
                var result = validator.Validate(e.purchasedProduct.receipt);
                // For informational purposes, we list the receipt(s)
                Debug.Log ("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result) {
                    Debug.Log ("productReceipt.productID " + productReceipt.productID);
                    Debug.Log ("productReceipt.purchaseDate" + productReceipt.purchaseDate);
                    Debug.Log ("productReceipt.transactionID" + productReceipt.transactionID);

                    // Only the receipt entry whose product ID matches the purchased product's
                    // store-specific ID unlocks the character, posts telemetry and fires the
                    // success event. An Apple receipt listing several products therefore unlocks
                    // only the one just bought.
                    if(e.purchasedProduct.definition.storeSpecificId == productReceipt.productID)
                    {
                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google)
                        {
                            Debug.Log("google.purchaseState " + google.purchaseState);
                            Debug.Log("google.purchaseToken " + google.purchaseToken);
                            Debug.Log("google.transactionID " + google.transactionID);
                            if(google.transactionID != string.Empty && google.transactionID != null)
                                transID = google.transactionID;
                        }

                        AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple)
                        {
                            Debug.Log("apple.originalTransactionIdentifier " + apple.originalTransactionIdentifier);
                            Debug.Log("apple.cancellationDate  " + apple.cancellationDate);
                            Debug.Log("apple.quantity) " + apple.quantity);
                            Debug.Log("apple.transactionID) " + apple.transactionID);
                            if (apple.transactionID != string.Empty && apple.transactionID != null)
                                transID = apple.transactionID;
                        }

                        //unlock
                        CharManager.instance.UnlockSpecificChar((CharType)System.Enum.Parse(typeof(CharType), FirstLetterToUpper(e.purchasedProduct.definition.id)));

                        //log
                        TelemetryManager.instance.PostTransactionEvent(e.purchasedProduct.definition.id.ToString(), e.purchasedProduct.metadata.isoCurrencyCode, price, transID);

                        if (onSuccessMethod != null)
                        {
                            onSuccessMethod();
                        }
                    }
                    else
                    {
                        Debug.Log("purchasedProduct.definition.storeSpecificId != productReceipt.productID!" + e.purchasedProduct.definition.storeSpecificId + " " + productReceipt.productID);
                    }
                }
            }
            catch (IAPSecurityException)
            {
                // A receipt that fails validation unlocks nothing and skips the success event, but
                // the complete event below still fires.
                Debug.Log ("Invalid receipt, not unlocking content");
                ShowPurchaseFailPopup("Invalid receipt.");
            }
        }
        else
        {
            Debug.Log ("Unlocking pug. Not on Google or iOS");
            TelemetryManager.instance.PostTransactionEvent (e.purchasedProduct.definition.id.ToString(), e.purchasedProduct.metadata.isoCurrencyCode, price, e.purchasedProduct.transactionID);

            CharManager.instance.UnlockSpecificChar((CharType)System.Enum.Parse(typeof(CharType), FirstLetterToUpper(e.purchasedProduct.definition.id)));
            if (onSuccessMethod != null)
            {
                onSuccessMethod();
            }
        }

        if (onCompleteMethod != null)
        {
            onCompleteMethod();
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Turns a product ID back into a CharType name by upper-casing its first character, e.g.
    /// "pug_002" gives "Pug_002". On Kindle, a string ending in "a" has every lowercase "a" removed
    /// by Replace, so "pug_002a" becomes "pug_002" first. A null input returns null, and a
    /// one-character string is fully upper-cased.
    /// </summary>
    public string FirstLetterToUpper(string str)
    {
        if (str == null)
            return null;

        if(Control.instance.PlatformIsKindle())
        {
            if (str.EndsWith("a"))
                str = str.Replace("a", string.Empty);
        }

        if (str.Length > 1)
            return char.ToUpper(str[0]) + str.Substring(1);
        else
            return str.ToUpper();
    }

    /// <summary>
    /// Clears the in-progress flag and fires the complete event before showing the popup. Unknown
    /// failures show the localized IAPFailUnknown text; any other reason shows its enum name.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log ("Purchase failed: " + item.definition.id);
        Debug.Log (r);

        m_PurchaseInProgress = false;

        // Close the load screen.
        if (onCompleteMethod != null)
        {
            onCompleteMethod();
        }

        if (r == PurchaseFailureReason.Unknown)
        {
            ShowPurchaseFailPopup(ScriptLocalization.Get("IAPFailUnknown"));
        }
        else
        {
            ShowPurchaseFailPopup(r.ToString());
        }
    }

    /// <summary>
    /// Only logs the reason. m_IsInitialized stays false, so CanPugBePurchased keeps returning
    /// false.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log ("Billing failed to initialize!");

        switch (error) {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }
    /// <summary>
    /// Shows the OK or Fail popup for the restore result, and shows nothing unless both popups were
    /// found.
    /// </summary>
    private void OnTransactionsRestored(bool success)
    {
        Debug.Log ("Transactions restored.");

        CacheRestoreIAPPopups();

        if (restorePopupOk && restorePopupFail)
        {
            if (success)
            {
                restorePopupOk.SetActive(true);
            }
            else
            {
                restorePopupFail.SetActive(true);
            }
        }
    }

    // Called while a purchase awaits approval.
    private void OnDeferred(Product item)
    {
        Debug.Log ("Purchase deferred: " + item.definition.id);
    }

    /// <summary>
    /// Binds the restore button only once; later calls return immediately. The button is hidden
    /// outside macOS and iOS but still gets its listener. The listener uses m_AppleExtensions,
    /// which is only set in OnInitialized.
    /// </summary>
    public void InitUI(Button restoreBtn)
    {
        if (restoreButton)
            return;

        restoreButton = restoreBtn;      

        // Show restore purchase button if we're on iOS or macOS.
        if (Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.IPhonePlayer) {
            restoreButton.gameObject.SetActive(false);
        }

        if (restoreButton != null) {
            restoreButton.onClick.AddListener(() => m_AppleExtensions.RestoreTransactions(OnTransactionsRestored));
        }
    }

    /// <summary>
    /// Ignores the call while a purchase is pending. The flag is cleared in ProcessPurchase or
    /// OnPurchaseFailed, so a store that never calls back leaves later purchases blocked.
    /// </summary>
    public void InitiatePugPurchase(CharType theChar)
    {
        if (m_PurchaseInProgress)
        {
            Debug.Log ("InitiatePugPurchase: m_PurchaseInProgress == true, returning.");
            return;
        }
        m_PurchaseInProgress = true;

        Debug.Log("InitiatePugPurchase: " + GetFixedUpIapName(theChar.ToString().ToLower()));
        // Buy the product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        m_StoreController.InitiatePurchase(GetFixedUpIapName(theChar.ToString().ToLower()));
    }

    public bool IsPurchaseInProgress()
    {
        return m_PurchaseInProgress;
    }

    public bool IsInitialized()
    {
        return m_IsInitialized;
    }

    /// <summary>
    /// Stores the looked-up product in the product field as a side effect. A product counts as
    /// bought when the store holds a receipt for it.
    /// </summary>
    public bool HasPugBeenPurchased(CharType theChar)
    {
        product = m_StoreController.products.WithID(GetFixedUpIapName(theChar.ToString().ToLower()));
        return product != null && product.hasReceipt;
    }

    /// <summary>
    /// True only after successful initialization, for a character that has no receipt and that the
    /// store marks as available.
    /// </summary>
    public bool CanPugBePurchased(CharType theChar)
    {
        if (!IsInitialized())
        {
            return false;
        }

        if (HasPugBeenPurchased(theChar))
        {
            return false;
        }
        return AvailableToPurchase(theChar);
    }

    /// <summary>
    /// Reads the store controller directly, so it requires OnInitialized to have run and the
    /// product ID to be registered.
    /// </summary>
    public bool AvailableToPurchase(CharType theChar)
    {
        return m_StoreController.products.WithID(GetFixedUpIapName(theChar.ToString().ToLower())).availableToPurchase;
    }


	public string GetPugPurchaseCost(CharType theChar)
	{
        return m_StoreController.products.WithID(GetFixedUpIapName(theChar.ToString().ToLower())).metadata.localizedPriceString;
	}
}
