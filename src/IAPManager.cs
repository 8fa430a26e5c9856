/*
 * Sells one non-consumable product through Unity IAP. Start initializes the store, and
 * OnInitialized stores the controller and extensions that IsInitialized needs before any buy or
 * restore. ProcessPurchase checks the receipt with CrossPlatformValidator. If the receipt passes,
 * buySuccess saves the subscription flag, unlocks content, runs buySuccessCallBack and hides this
 * panel.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class IAPManager : MonoBehaviour, IStoreListener {

	private IStoreController controller;
	private IExtensionProvider extensions;  

	/// <summary>
	/// The store id registered in the builder and matched in ProcessPurchase.
	/// </summary>
	private const string INAPP_ID = "iap";

    private ConfigurationBuilder builder;

    /// <summary>
    /// Set by Home.showNoAdsPanel and run after the purchase has been saved to prefs.
    /// </summary>
    public MyBuySuccessEventCallBack buySuccessCallBack;

    public delegate void MyBuySuccessEventCallBack();

    // Use this for initialization
    void Start () {
        InitializePurchasing();
        D.d("----------isSubcripted=" + PrefsManager.isSubcripted());
    }
	
	public void InitializePurchasing() 
	{
		// Returns early once the controller exists, so initialization is not repeated.
		if (IsInitialized()) 
		{
			return;
		}

		builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(INAPP_ID, ProductType.NonConsumable);

		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized() 
	{
		return controller != null && extensions != null;
	}

	/// <summary>
	/// IStoreListener callback; both references must be set for IsInitialized to pass.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
		D.d("IAP: Initialized successfully");
		this.controller = controller;
		this.extensions = extensions;
        D.d("iss----------2="+ PrefsManager.isSubcripted());
    }

	public void OnInitializeFailed(InitializationFailureReason error) 
	{
		D.d("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = controller.products.WithID(productId);

			// WithID returns null for an unknown id. The purchase result arrives later in
			// ProcessPurchase or OnPurchaseFailed.
			if (product != null && product.availableToPurchase)
			{
				D.d(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				controller.InitiatePurchase(product); 
			}
			else
			{
				D.d("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			D.d("BuyProductID FAIL. Not initialized.");
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
        // The purchase stays valid unless the validator throws IAPSecurityException or any receipt
        // in the result names a different product id than the one bought.
        bool validPurchase = true;

        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);

        try {
            IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
            D.d("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result) {
                if (productReceipt.productID != e.purchasedProduct.definition.id) {
                    D.d("Invalid receipt data");
                    validPurchase = false;
                }
            }
        }
        catch (IAPSecurityException) {
            D.d("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase) {
            switch (e.purchasedProduct.definition.id) {
                case INAPP_ID:
                    buySuccess();
                    break;
            }
        }

		// Returns Complete even when validation fails, so the store treats the transaction as
		// finished and content is granted only through buySuccess.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product p, PurchaseFailureReason r)
	{
		D.d(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", p.definition.storeSpecificId, r));
	}

	
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			D.d("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restore runs only on Apple platforms; every other platform just logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.tvOS)
		{
			D.d("RestorePurchases started ...");
			var apple = extensions.GetExtension<IAppleExtensions>();
			apple.RestoreTransactions(OnTransactionsRestored);
		}
		else
		{
			D.d("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	private void OnTransactionsRestored(bool success)
	{
		D.d("Transactions restored " + success);
    }

    public void myBuy() {
		BuyProductID(INAPP_ID);
	}

    /// <summary>
    /// The flag is saved before the callback so that Home.hideOrShowNoADButton reads it as
    /// subscribed, and then the panel is deactivated.
    /// </summary>
    private void buySuccess() {
        D.d("buy success---------------------");
        PrefsManager.setSubcripted(true);
        PrefsManager.unlockCarAndWeaponOne();
        if (buySuccessCallBack != null) {
            buySuccessCallBack();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false before initialization or when the product has no receipt. Otherwise only the
    /// first validated receipt is checked, as a Google Play receipt.
    /// </summary>
    public bool checkIsSubcripted() {
        if (controller != null) {
            Product p = controller.products.WithID(INAPP_ID);
            if (p == null || string.IsNullOrEmpty(p.receipt)) {
                return false;
            }

            CrossPlatformValidator validator = new CrossPlatformValidator(
                   GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            IPurchaseReceipt[] result = validator.Validate(p.receipt);
            print("result===" + result);
            print("result[0]==" + result[0]);
            return isSubscriptionActive(result[0] as GooglePlayReceipt);
        }
        return false;
    }

    /// <summary>
    /// A null or non-Google receipt, or any state other than Purchased, counts as inactive.
    /// </summary>
    public bool isSubscriptionActive(GooglePlayReceipt googleReceipt)
    {
        bool active = false;
        GooglePlayReceipt gpReceipt = googleReceipt;
        if (gpReceipt != null && gpReceipt.purchaseState == UnityEngine.Purchasing.Security.GooglePurchaseState.Purchased)
        {
            active = true;
        }

        return active;
    }

    public void closeNoAdPanel() {
        gameObject.SetActive(false);
    }
}
