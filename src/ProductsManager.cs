/*
 * Keeps the game's in-app products in one lazily created instance, indexed both by store product
 * id and by game item id. The private constructor registers each product with InAppManager and
 * reloads its owned flag from PlayerPrefs. init must then be called to hook InAppManager's
 * transaction and price callbacks and start the store. Completed or restored purchases turn into
 * owned flags, added continues and disabled ads, while fetched prices are copied into the products
 * and announced through OnPricesFetched.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProductsManager
{
    const string INAPP_CONS_1  = "com.obmenia.cuthalf.pack_1";
    const string INAPP_CONS_2  = "com.obmenia.cuthalf.pack_2";
    const string INAPP_CONS_3  = "com.obmenia.cuthalf.pack_3";

    public static string TimePack_1 = "time_1";
    public static string TimePack_2 = "time_2";
    public static string TimePack_3 = "time_3";

    /// <summary>
    /// Runs on the first getInstance call, so each store id is already registered with InAppManager
    /// before init calls inappMgr.init.
    /// </summary>
    ProductsManager()
    {
        mProductsByItemId = new Dictionary<string,ProductInfo>();
        mProductsByInappId = new Dictionary<string, ProductInfo>();

        // Every product here passes unique false, so these packs are consumables whose count is
        // added as continues on each purchase.
        addProduct(INAPP_CONS_1, TimePack_1, 4, false);
        addProduct(INAPP_CONS_2, TimePack_2, 16, false);
        addProduct(INAPP_CONS_3, TimePack_3, 40, false);
    }

    /* Events */
    public event System.Action<string> OnItemBought;
    public event System.Action OnPricesFetched;

    /* Singleton */
    public static ProductsManager getInstance()
    {
        if(mInstance == null) mInstance = new ProductsManager();
        return mInstance;
    }

    /// <summary>
    /// The first getInstance call runs the constructor, so the product ids are added to
    /// InAppManager before the handlers are hooked and InAppManager.init runs.
    /// </summary>
    public void init()
    {
        InAppManager inappMgr = InAppManager.getInstance();

        inappMgr.OnTransactionComplete += OnTransactionComplete;
        inappMgr.OnInAppDetailsFetched += OnInAppDetailsFetched;

        inappMgr.init();
    }

    /* Private methods */
    void addProduct(string inappId, string itemId, int count, bool unique)
    {
        InAppManager.getInstance().addInAppProductId(inappId, unique);

        ProductInfo product = new ProductInfo();
        product.inappId = inappId;
        product.itemId = itemId;
        product.count = count;
        product.unique = unique;
        product.price = null;

        // Ownership survives restarts through the key "owned_item_" plus the item id, written when
        // a unique product is bought or restored.
        if (PlayerPrefs.GetInt("owned_item_"+itemId, 0) != 0) {
            product.owned = true;
        } else {
            product.owned = false;
        }

        // Both maps hold the same ProductInfo object, so a change made through one lookup shows in
        // the other.
        mProductsByItemId[itemId] = product;
        mProductsByInappId[inappId] = product;
    }

    /* Event handling  */
    void OnTransactionComplete(string inappId, InAppManager.TransactionStatus status)
    {
        LanguageManager langMgr = LanguageManager.getInstance();

        switch(status)
        {
            case InAppManager.TransactionStatus.Success:
                tk2dUIAudioManager.Instance.PlayOneShot((AudioClip) Resources.Load("audio/sfx/buy"));

                MessageBox messageBox = MessageBox.Create(langMgr.getText("inapp_success_msg"));
                messageBox.AddButton(langMgr.getText("ok"), null);
                messageBox.Show();

            // A success shows its message and then reuses the Restored branch, so both statuses
            // grant the product in the same way.
            goto case InAppManager.TransactionStatus.Restored; // INTENTIONAL FALL THROUGH

            case InAppManager.TransactionStatus.Restored:

                // A store id that was never registered through addProduct is ignored, and ads stay
                // enabled.
                if(mProductsByInappId.ContainsKey(inappId))
                {
                    ProductInfo product = mProductsByInappId[inappId];

                    if(product.unique)
                    {
                        product.owned = true;
                        // Store purchase preference (convenience)
                        PlayerPrefs.SetInt("owned_item_"+product.itemId, 1);
                        PlayerPrefs.Save();

                        if(OnItemBought != null) OnItemBought(product.itemId);
                    }

                    // Geting timepacks
                    else if(product.itemId.StartsWith("time")) {
                        ContinueManager.getInstance().addContinues(product.count);
                    }

                    // Disable ads forever if user buy anything
                    AdsManager.getInstance().disableAds();
                }

                break;

            // Both statuses show the same localized failure message with a single OK button.
            case InAppManager.TransactionStatus.Failed:
            case InAppManager.TransactionStatus.NotReady:

                MessageBox messageBox2 = MessageBox.Create(langMgr.getText("inapp_failed_msg"));
                messageBox2.AddButton(langMgr.getText("ok"), null);
                messageBox2.Show();

                break;

            // No message for this one since the player aborted the transaction himself
            case InAppManager.TransactionStatus.Canceled:
                break;
        }
    }

    void OnInAppDetailsFetched()
    {
        InAppManager inappMgr = InAppManager.getInstance();
        // Only the value object is changed, not the dictionary, so writing price inside this loop
        // is allowed.
        foreach(var itemId in mProductsByItemId.Keys) {
            ProductInfo product = mProductsByItemId[itemId];
            product.price = inappMgr.getProductPrice(product.inappId);
        }

        if(OnPricesFetched != null) OnPricesFetched();
    }

    // Container for product information
    class ProductInfo
    {
        public string inappId {get; set;}
        public string itemId {get; set;}
        public string price {get; set;}
        public int count {get; set;}
        public bool unique {get; set;}
        public bool owned {get; set;}
    }

    /* Public methods */
    public bool isProductOwned(string itemId)
    {
        // This and the other lookups below index the map directly, so an item id that was never
        // added throws KeyNotFoundException.
        return mProductsByItemId[itemId].owned;
    }

    public bool hasProductPrice(string itemId)
    {
        return mProductsByItemId[itemId].price != null;
    }

    public string getProductPrice(string itemId)
    {
        // unavailable_price
        string result = mProductsByItemId[itemId].price;
        // A price stays null until the store details arrive, so a localized placeholder is shown
        // instead.
        if(result == null)
        {
            result = LanguageManager.getInstance().getText("unavailable_price");
        }
        return result;
    }

    public int getProductCount(string itemId)
    {
        return mProductsByItemId[itemId].count;
    }

    public void buyProduct(string itemId)
    {
        InAppManager.getInstance().addInappBuyRequest(mProductsByItemId[itemId].inappId);
    }

    public void refreshInappPrices()
    {
        // The first time pack's price stands for all products: if it is present, no new fetch is
        // started.
        if(!hasProductPrice(TimePack_1))
        {
            InAppManager.getInstance().fetchProductsInfo();
        }
    }

    /* Instance members */
    static ProductsManager mInstance;

    Dictionary<string, ProductInfo> mProductsByItemId;
    Dictionary<string, ProductInfo> mProductsByInappId;
}
