/*
 * Gates a button on a store item being bought. On enable it reads the item's bought flag, shows
 * the matching locked or unlocked objects and subscribes to purchase success. A successful
 * purchase of the matching product ID unlocks it without re-reading the store. Clicking while
 * locked starts a purchase for non-virtual items. Once unlocked it never locks again, and with
 * hideWhenUnlocked it deactivates its own object, which also unsubscribes it.
 */
using UnityEngine;

//unlock button if user bought an app
public class UnlockByStore : MonoBehaviour {

	public bool forceLocked = false;
	
	public GameObject[] showWhenLocked;
	public GameObject[] showWhenUnlocked;
	
	public UIWidget[] fadeOutWhenLocked;
	
	public StoreItemType unlockingStoreItem;
	
	public bool hideWhenUnlocked;
	
	/// <summary>
	/// Starts locked, and only CheckState or a matching purchase clears it.
	/// </summary>
	private bool _locked = true;	
	
	public bool isLocked
	{
		get
		{
			return _locked;
		}
	}
	
	// Use this for initialization
	void OnEnable () {
	
		// The state must be resolved before ProcessState applies it to the objects.
		CheckState();		
		ProcessState();
		
		GameRoot.Store.onPurchaseSuccessful += HandleonPurchaseSuccessful;
	}

	void HandleonPurchaseSuccessful (string productId)
	{
		StoreItem unlockingItem = GameRoot.Store.FindItemByType(unlockingStoreItem);
		
		// Matches by the store's ID for the configured item type, so purchases of other products
		// are ignored.
		if(productId == unlockingItem.itemID)
		{
			Debug.Log("UnlockableItem " + gameObject.name + " > unlock by -> " + unlockingStoreItem);
			_locked = false;
			ProcessState();
		}
	}
	
	void CheckState(){
	
		if(_locked)
		{
			StoreItem unlockingItem = GameRoot.Store.FindItemByType(unlockingStoreItem);
			if(unlockingItem.isBought)
			{
				Debug.Log("UnlockableItem " + gameObject.name + " > unlock by -> " + unlockingStoreItem);
				_locked = false;	
			}
		}
	}
	
	void ProcessState()
	{
		foreach(GameObject obj in showWhenLocked)
		{
			obj.SetActive(_locked);
		}
		
		foreach(GameObject obj in showWhenUnlocked)
		{
			obj.SetActive(!_locked);
		}
		
		
		// Deactivating here triggers OnDisable, so the purchase handler is removed.
		if(hideWhenUnlocked && !_locked)
			gameObject.SetActive(false);
	}
	
	void OnDisable()
	{
		GameRoot.Store.onPurchaseSuccessful -= HandleonPurchaseSuccessful;
	}
	
	void OnClick()
	{
		if(_locked)
		{	
			StoreItem unlockingItem = GameRoot.Store.FindItemByType(unlockingStoreItem);
			
			// Virtual items are never sent to Purchase from here.
			if(!unlockingItem.isVirtual)
				GameRoot.Store.Purchase(unlockingStoreItem);
		}
	}
}
