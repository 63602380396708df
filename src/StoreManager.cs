/*
 * Tracks which in-app store items are bought, in memory and in PlayerPrefs under "StoreHelper_"
 * plus the id. Start builds the two items, restores those saved as 1 (or zeroes them all with
 * resetIAP) and subscribes to StoreKit's purchase event. LoadProductList asks StoreKit, one fixed
 * step later, for every non-virtual item's ids and sets productListReady from the answer.
 * Purchases confirmed by StoreKit, by debug mode or for a virtual item all end in ProcessPurchase,
 * which sets the flag, saves it and raises onPurchaseSuccessful.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
	/// <summary>
	/// When set, Start saves every flag as 0 instead of restoring purchases; the in-memory flags
	/// are left as they are.
	/// </summary>
	public bool resetIAP;
	/// <summary>
	/// Debug mode: the product list is reported ready without asking StoreKit, and a purchase by id
	/// succeeds a fixed step later without paying.
	/// </summary>
	public bool debugIAP;
	/// <summary>
	/// Applied after the restore or reset, so every item ends bought and saved as 1, with
	/// onPurchaseSuccessful raised once per item.
	/// </summary>
	public bool buyAllIAP;
	
	public delegate void PurchaseSuccessful(string productId);
	public event PurchaseSuccessful onPurchaseSuccessful;
	
    private List<StoreItem> _items;
    
    public bool productListReady { get; private set; }

    private void Start()
    {
        Debug.Log("StoreHelper > initializing");

        productListReady = false;

        _items = new List<StoreItem>();
        _items.Add(StoreItem.Rocket);
        _items.Add(StoreItem.Unlockable_MachineGun);

        if (resetIAP)
        {
            ResetPurchases();
        }
        else
        {
            foreach (StoreItem item in _items)
            {
                // GetInt gives 0 for a missing key, so an item never bought is skipped.
                if (PlayerPrefs.GetInt("StoreHelper_" + item.itemID) == 1)
                {
                    // Replays the saved purchase, which also raises onPurchaseSuccessful for
                    // whoever has subscribed by now.
                    ProcessPurchase(item.itemID);
                }
            }
        }

        StoreKitManager.OnPurchaseSuccess += OnPurchaseSuccessful;

        if (buyAllIAP)
        {
            foreach (StoreItem item in _items)
            {
                ProcessPurchase(item.itemID);
            }
            Debug.Log("StoreHelper > all bought");
        }
    }

    public void ResetPurchases()
    {
        foreach (StoreItem item in _items)
        {
            PlayerPrefs.SetInt("StoreHelper_" + item.itemID, 0);
        }
    }

    public void LoadProductList()
    {
        // Each handler removes both subscriptions on the first answer, so one call of
        // LoadProductList takes one result.
        StoreKitManager.OnProductListReady += HandleOnProductListReady;
        StoreKitManager.OnProductListFailed += HandleOnProductListFailed;

        StartCoroutine(RequestProductsList());
    }

    private void HandleOnProductListFailed()
    {
        StoreKitManager.OnProductListReady -= HandleOnProductListReady;
        StoreKitManager.OnProductListFailed -= HandleOnProductListFailed;
        productListReady = false;
    }

    private void HandleOnProductListReady()
    {
        StoreKitManager.OnProductListReady -= HandleOnProductListReady;
        StoreKitManager.OnProductListFailed -= HandleOnProductListFailed;
        productListReady = true;
    }

    IEnumerator RequestProductsList()
    {
        yield return new WaitForFixedUpdate();
        Debug.Log("StoreHelper > requesting products...");

        if (debugIAP)
        {
            Debug.LogWarning("StoreHelper > debug mode");
            StoreKitManager.productsLoadedSuccessEvent();
        }
        else
        {
            List<string> productIds = new List<string>();

            foreach (StoreItem item in _items)
            {
                // Virtual items are granted locally and never asked of StoreKit; empty ids are
                // left out, and a set discount id is asked for as well.
                if(item.isVirtual)
                    continue;

                if (item.itemID != string.Empty)
                {
                    productIds.Add(item.itemID);
                }

                if (item.itemDiscountID != string.Empty)
                {
                    productIds.Add(item.itemDiscountID);
                }
            }
            try
            {
                StoreKitBinding.requestProductData(productIds.ToArray());
                StoreKitBinding.requestProductsList();
            }
            catch (Exception e)
            {
                // A throwing binding counts as a failed list, which clears productListReady
                // through the handler.
                StoreKitManager.productsLoadingFailureEvent(e.Message);
            }
        }
    }

    public void RestorePurchase()
    {
        StoreKitBinding.restoreCompletedTransactions();
    }

    StoreItem FindItemByID(string id)
    {
        foreach (StoreItem item in _items)
        {
            if (item.itemID == id || item.itemDiscountID == id)
            {
                return item;
            }
        }

        return null;
    }

    public StoreItem FindItemByType(StoreItemType type)
    {
        foreach (StoreItem item in _items)
        {
            if (item.itemType == type)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// An unknown id is logged and dropped; a known one is marked bought, saved as 1 and announced
    /// on every call, even when already bought.
    /// </summary>
    public void ProcessPurchase(string itemId)
    {
        Debug.Log("StoreHelper > new purchase {" + itemId + "}");

        StoreItem item = FindItemByID(itemId);

        if (item == null)
        {
            Debug.LogWarning("StoreHelper > item not found");
            return;
        }

        item.isBought = true;
        // The key is built from the id passed in, so a purchase by discount id saves under that
        // id, while Start restores from itemID keys only.
        PlayerPrefs.SetInt("StoreHelper_" + itemId, 1);

        if (onPurchaseSuccessful != null)
            onPurchaseSuccessful(itemId);
    }

    private void OnPurchaseSuccessful(string productId)
    {
        ProcessPurchase(productId);
    }

    private void OnDisable()
    {
        StoreKitManager.OnPurchaseSuccess -= OnPurchaseSuccessful;
    }

    /// <summary>
    /// Item type as the only param.
    /// </summary>
    public void Purchase(StoreItemType itemType)
    {
        // Virtual items skip StoreKit and succeed a fixed step later through the same handler as a
        // store purchase.
        StoreItem item = FindItemByType(itemType);
        if(item.isVirtual)
            StartCoroutine(PurchaseVirtualLater(item.itemID));
        else
            Purchase(item.itemID);
    }

    /// <summary>
    /// Item ID as the only param.
    /// </summary>
    public void Purchase(string itemId)
    {
        if (debugIAP)
        {
            Debug.LogWarning("StoreHelper > debug mode");
            StartCoroutine(PurchaseInDebugLater(itemId));
            return;
        }

        StoreKitBinding.purchaseProduct(itemId);
    }

    IEnumerator PurchaseInDebugLater(string itemId)
    {
        yield return new WaitForFixedUpdate();
        OnPurchaseSuccessful(itemId);
    }
    
    IEnumerator PurchaseVirtualLater(string itemId)
    {
        yield return new WaitForFixedUpdate();
        Debug.Log ("StoreHelper > purchase virtual item "+itemId);
        OnPurchaseSuccessful(itemId);
    }

    public void ProcessNewPurchase(string itemId)
    {
        // Raises the event only: the item is neither marked bought nor saved.
        this.onPurchaseSuccessful(itemId);
    }
}

/// <summary>
/// An item's type, ids and virtual flag are fixed at construction; only isBought changes.
/// </summary>
public class StoreItem
{
    private StoreItemType _type;
    private bool _isBought;
    private bool _isVirtual;

    private string _ID;
    private string _discountID;
	
    public StoreItem(StoreItemType type, bool isBought, string ID, string discountID,bool isVirtual=false)
    {
        _type = type;
        _isBought = isBought;
        _ID = ID;
        _discountID = discountID;
		_isVirtual=isVirtual;
    }

    /// <summary>
    /// Static instances, so a bought flag outlives scene loads and any StoreManager; StoreManager's
    /// list holds these same objects.
    /// </summary>
    public static StoreItem Rocket = new StoreItem(StoreItemType.Rocket, false, Config.IAP_Rocket, string.Empty,false);
    
    /// <summary>
    /// Its id is the enum's name, Unlockable_MachineGun; being virtual, it never reaches StoreKit.
    /// </summary>
    public static StoreItem Unlockable_MachineGun = new StoreItem(StoreItemType.Unlockable_MachineGun, false,
                                                                  StoreItemType.Unlockable_MachineGun.ToString(),
                                                                  string.Empty,true);

    public StoreItemType itemType
    {
        get { return _type; }
    }

    public bool isBought
    {
        set { _isBought = value; }
        get { return _isBought; }
    }

    public string itemID
    {
        get { return _ID; }
    }

    public string itemDiscountID
    {
        get { return _discountID; }
    }
	
	public bool isVirtual{
		get{return _isVirtual;}
	}

    public override string ToString()
    {
        return string.Format("[StoreItem: itemType={0}, isBought={1}, itemID={2}, itemDiscountID={3}]", itemType, isBought, itemID, itemDiscountID);
    }
}
