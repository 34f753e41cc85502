///
/// ShopItemManager.cs
///
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain catalogue entry; id is the store sku used for lookups, and price_type decides which
/// purchase path OnItemPurchase takes.
/// </summary>
public class ShopItem
{
	public enum ItemType
	{
		none,
		adremove,
		all,
	}
	
	public enum PriceType
	{
		cash,
		diamond,
	}
	
	public string id;	
	public float price;
	public string description;
	public ItemType item_type;
	public PriceType price_type;
	public int count;
	public ShopItem(ItemType type, PriceType priceType, string id, string description, float price, int count)
	{
		this.item_type = type;
		this.id = id;
		this.description = description;
		this.price = price;
		this.count = count;
		this.price_type = priceType;
	}
}

/// <summary>
/// Holds the catalogue, the current selection and the in-progress flag that both purchase paths set
/// and clear.
/// </summary>
public class ShopItemManager : Singleton<ShopItemManager>
{
	public static string prevScene = "LevelSelect";
	public ShopItem selectedShopItem = null;
	
	public bool isStartPurchase = false;
	public bool isLockScreen = false;
	
	public List<ShopItem> productList = new List<ShopItem>();
	
	public void Start()
	{
	}
	
	public void Initialize()
	{
		GoogleShopManager.Instance.Initialize();
	}
	
	public void OnItemPurchase()
	{
		
		// Diamond items complete in one call: the grant passes its in-progress check because
		// StartPurchase has just set the flag. Cash items go to GoogleShopManager and complete in
		// its callbacks.
		if( selectedShopItem != null && selectedShopItem.price_type == ShopItem.PriceType.diamond )
		{
			ShopItemManager.Instance.StartPurchase();
			
			ShopItemManager.Instance.PurchaseItemByShopItem(ShopItemManager.Instance.selectedShopItem);
			
			ShopItemManager.Instance.FinishPurchase();
		}
		else if( selectedShopItem != null && selectedShopItem.price_type == ShopItem.PriceType.cash )
		{
			GoogleShopManager.Instance.PurchaseItem();
		}
	}
	
	public void OnRestorePurchase()
	{
	}
	
	public void StartPurchase()
	{
		// The flag is read and written under a lock on this instance in StartPurchase,
		// FinishPurchase and IsStartPurchase.
		lock(this)
		{
			isStartPurchase = true;
		}
	}
	
	public void FinishPurchase()
	{
		lock(this)
		{
			if (isStartPurchase)
			{
				isStartPurchase = false;
			}
		}		
	}

	public void RestorePurchasedItems()
	{
		Game.isRemoveAds = false;
		Game.SaveSetting ();
	}

	public bool IsStartPurchase()
	{
		bool started = false;
		lock(this)
		{
			started = isStartPurchase;
		}
		return started;
	}
	
	public ShopItem FindShopItem(string id)
	{
		// Linear search with exact, case-sensitive comparison; it returns the first match, or null
		// when the list is empty or nothing matches.
		foreach (ShopItem item in productList)
		{
			if (item.id.Equals(id))
			{
				return item;
			}
		}
		
		return null;
	}
	
	public void PurchaseItemByShopItem(ShopItem item)
	{
		// Grants only while a purchase is in progress, so callers must call this before
		// FinishPurchase; only adremove items change any setting.
		if (!IsStartPurchase()) return;
		
		if( item == null ) return;

		if( item.item_type == ShopItem.ItemType.adremove )
		{
			Game.isRemoveAds = true;
			Game.SaveSetting();
		}
	}
	
	public void PurchaseFailed()
	{
		
	}
}
