///
/// GoogleShopManager.cs
///
using UnityEngine;

/// <summary>
/// Links the shop item manager to the Google billing plugin. Initialize fills the catalogue,
/// PurchaseItem sends a cash purchase, and the GoogleIABAgent handlers hooked up in Awake close
/// that purchase by granting the item and clearing the in-progress flag.
/// </summary>
public class GoogleShopManager : Singleton<GoogleShopManager>
{
	/// <summary>
	/// Only gates the Debug.Log output of the handlers below and has no other effect.
	/// </summary>
	bool _debug = true;
	
	private void Awake() {
		// Handlers are added once, when the object first wakes; OnDisable removes the same
		// fourteen.
		OnEnableListener();
	}
	
	private void Start() {
	}
	
	private void Update() {
	}

	public void Initialize()
	{
		// Clearing first means a repeated Initialize replaces the catalogue instead of appending
		// duplicates that FindShopItem would shadow.
		Singleton<ShopItemManager>.Instance.productList.Clear();

		// The id must equal the sku the billing callbacks report, because FindShopItem matches
		// receipts by exact id.
		ShopItem product1 = new ShopItem(ShopItem.ItemType.adremove, ShopItem.PriceType.cash, "adsremoveitem", string.Empty, 1.99f, 1);
		Singleton<ShopItemManager>.Instance.productList.Add(product1);
	}

	public void PurchaseItem()
	{
		// Returns without effect when nothing is selected or a purchase is already in flight; that
		// flag is cleared only through FinishPurchase in the handlers below.
		if (Singleton<ShopItemManager>.Instance.selectedShopItem == null) return;
		
		if (Singleton<ShopItemManager>.Instance.IsStartPurchase()) return;
		
		// The flag is set before the plugin call so that PurchaseItemByShopItem accepts the grant
		// that a later completion callback requests.
		Singleton<ShopItemManager>.Instance.StartPurchase();
		if (Singleton<ShopItemManager>.Instance.selectedShopItem.price_type == ShopItem.PriceType.cash)
		{
			// The request goes out by item id; its result arrives later through one of the
			// handlers below.
			GoogleIAB.Instance().Purchase(Singleton<ShopItemManager>.Instance.selectedShopItem.id);
		}
	}
	
	void OnEnableListener ()
	{
		GoogleIABAgent.OnBillingSupported += OnBillingSupported;
		GoogleIABAgent.OnSubscriptionSupported += OnSubscriptionSupported;
		GoogleIABAgent.OnItemDataReady += OnItemDataReady;
		GoogleIABAgent.OnItemDataFailed += OnItemDataFailed;
		GoogleIABAgent.OnOwnedItemReported += OnOwnedItemReported;
		GoogleIABAgent.OnPurchaseCompleted += OnPurchaseCompleted;
		GoogleIABAgent.OnPurchaseFailed += OnPurchaseFailed;
		GoogleIABAgent.OnPurchaseCancelled += OnPurchaseCancelled;
		GoogleIABAgent.OnItemAlreadyOwned += OnItemAlreadyOwned;
		GoogleIABAgent.OnPurchaseCancelledByGoogle += OnPurchaseCancelledByGoogle;
		GoogleIABAgent.OnItemConsumed += OnItemConsumed;
		GoogleIABAgent.OnItemFailedToConsume += OnItemFailedToConsume;
		GoogleIABAgent.OnReceiptPosted += OnReceiptPosted;
		GoogleIABAgent.OnFailedToPostReceipt += OnFailedToPostReceipt;
	}
	void OnDisable ()
	{
		GoogleIABAgent.OnBillingSupported -= OnBillingSupported;
		GoogleIABAgent.OnSubscriptionSupported -= OnSubscriptionSupported;
		GoogleIABAgent.OnItemDataReady -= OnItemDataReady;
		GoogleIABAgent.OnItemDataFailed -= OnItemDataFailed;
		GoogleIABAgent.OnOwnedItemReported -= OnOwnedItemReported;
		GoogleIABAgent.OnPurchaseCompleted -= OnPurchaseCompleted;
		GoogleIABAgent.OnPurchaseFailed -= OnPurchaseFailed;
		GoogleIABAgent.OnPurchaseCancelled -= OnPurchaseCancelled;
		GoogleIABAgent.OnItemAlreadyOwned -= OnItemAlreadyOwned;
		GoogleIABAgent.OnPurchaseCancelledByGoogle -= OnPurchaseCancelledByGoogle;
		GoogleIABAgent.OnItemConsumed -= OnItemConsumed;
		GoogleIABAgent.OnItemFailedToConsume -= OnItemFailedToConsume;
		GoogleIABAgent.OnReceiptPosted -= OnReceiptPosted;
		GoogleIABAgent.OnFailedToPostReceipt -= OnFailedToPostReceipt;
	}
	
	/// <summary>
	/// This handler and the next four only log, leaving the catalogue and purchase flag as they
	/// are.
	/// </summary>
	private void OnBillingSupported (bool supported, string response)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnBillingSupported: supported -> " + supported + ", response -> " + response);
		}
	}
	private void OnSubscriptionSupported (bool supported, string response)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnSubscriptionSupported: supported -> " + supported + ", response -> " + response);
		}
	}
	private void OnItemDataReady ()
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnItemDataReady() Fired.");
		}
	}
	private void OnItemDataFailed (string err)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnItemDataFailed Fired. Err -> " + err);
		}
	}
	private void OnOwnedItemReported (string sku)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnOwnedItemReported(" + sku + ") Fired.");
		}
	}
	private void OnPurchaseCompleted (GoogleIABReceipt receipt)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnPurchaseCompleted Fired. { \n" + 
				"  sku -> " + receipt.sku + ", \n" +
				"  purchaseTime -> " + receipt.purchaseTime + ", \n" +
				"  orderId -> " + receipt.orderId + ", \n" +
				"  purchaseToken -> " + receipt.purchaseToken + ", \n" +
				"  purchaseState -> " + receipt.purchaseState + ", \n" +
				"  packageName -> " + receipt.packageName + ", \n" +
				"  originalJson -> " + receipt.originalJson + ", \n" +
				"  developerPayload -> " + receipt.developerPayload + ", \n" +
				"  data -> " + receipt.data + "\n" +
				"}\n" );	
		}
		
		// An unknown sku grants nothing, but the purchase flag is still cleared below, so the shop
		// can start a new purchase.
		ShopItem item = Singleton<ShopItemManager>.Instance.FindShopItem(receipt.sku);
		if (item != null)
		{
			// The grant must come before FinishPurchase, because PurchaseItemByShopItem does
			// nothing once the in-progress flag is cleared.
			Singleton<ShopItemManager>.Instance.PurchaseItemByShopItem(item);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
	}
	private void OnPurchaseFailed (string sku, string err)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnPurchaseFailed Fired. sku -> " + sku + ", err -> " + err);
		}
		
		// Failure, cancellation, cancellation by Google and a failed consume all follow this
		// pattern: clear the flag, then report the failure.
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
	}
	private void OnPurchaseCancelled (string sku)
	{
		if( _debug ) {
			Debug.Log ( GetType().ToString() + " - OnPurchaseCancelled Fired. sku -> " + sku);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
	}
	private void OnItemAlreadyOwned (string sku)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnItemAlreadyOwned(" + sku + ") Fired.");
		}
		
		// An already-owned item is handled like a completed purchase, so ad removal is granted
		// again from the store's record.
		ShopItem item = Singleton<ShopItemManager>.Instance.FindShopItem(sku);
		if (item != null)
		{
			Singleton<ShopItemManager>.Instance.PurchaseItemByShopItem(item);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
	}
	private void OnPurchaseCancelledByGoogle( string sku )
	{
		if( _debug ) {
            Debug.Log(GetType().ToString() + " - OnPurchaseCancelledByGoogle: sku -> " + sku);
        }
        
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
	}
	private void OnItemConsumed (string sku)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnItemConsumed(" + sku + ") Fired.");
		}
		
		// A consumed item is also granted, in the same grant-then-finish order as a completed
		// purchase.
		ShopItem item = Singleton<ShopItemManager>.Instance.FindShopItem(sku);
		if (item != null)
		{
			Singleton<ShopItemManager>.Instance.PurchaseItemByShopItem(item);
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
	}
	private void OnItemFailedToConsume (string sku)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnItemFailedToConsume(" + sku + ") Fired.");
		}
		
		Singleton<ShopItemManager>.Instance.FinishPurchase();
		Singleton<ShopItemManager>.Instance.PurchaseFailed();
	}
	/// <summary>
	/// Receipt-posting results are only logged and don't touch the purchase flag.
	/// </summary>
	private void OnReceiptPosted (string response)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnReceiptPosted Fired. Server Response: " + response);		
		}
	}
	private void OnFailedToPostReceipt (string err)
	{
		if( _debug ) {
			Debug.Log (GetType ().ToString () + " - OnFailedToPostReceipt Fired. Err: " + err);		
		}
	}
}
