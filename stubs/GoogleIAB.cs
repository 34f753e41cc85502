// Stand-in for the Google Play in-app billing plugin: every purchase is answered unpaid through
// GoogleIABAgent.OnPurchaseFailed. The agent's events are plain delegates, so that only a test's
// own call can report a purchase completed or an item already owned.
using System;
using UnityEngine;

public class GoogleIAB {

	static readonly GoogleIAB instance = new GoogleIAB ();

	public static GoogleIAB Instance() {
		return instance;
	}

	public void Purchase(string sku) {
		Debug.Log ("GoogleIAB: purchase " + sku + " not paid");
		if (GoogleIABAgent.OnPurchaseFailed != null) {
			GoogleIABAgent.OnPurchaseFailed (sku, "not paid: no store here");
		}
	}
}

public static class GoogleIABAgent {
	public static Action<bool, string> OnBillingSupported;
	public static Action<bool, string> OnSubscriptionSupported;
	public static Action OnItemDataReady;
	public static Action<string> OnItemDataFailed;
	public static Action<string> OnOwnedItemReported;
	public static Action<GoogleIABReceipt> OnPurchaseCompleted;
	public static Action<string, string> OnPurchaseFailed;
	public static Action<string> OnPurchaseCancelled;
	public static Action<string> OnItemAlreadyOwned;
	public static Action<string> OnPurchaseCancelledByGoogle;
	public static Action<string> OnItemConsumed;
	public static Action<string> OnItemFailedToConsume;
	public static Action<string> OnReceiptPosted;
	public static Action<string> OnFailedToPostReceipt;
}

public class GoogleIABReceipt {
	public string sku, purchaseTime, orderId, purchaseToken, purchaseState, packageName, originalJson, developerPayload, data;
}
