using UnityEngine;

/// <summary>
/// Apple store singleton; these methods are empty.
/// </summary>
public class AppleShopManager : Singleton<AppleShopManager> {
	
	private bool _debug = true; 

	// Use this for initialization
	void Awake () {
		OnEnableListener();
	}
	
	void Start() {
		
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void Initialize () {
		
	}
	
	public void RestorePurchase() {
		
	}
	
	public void PurchaseItem() {
		
	}
	
	private void OnEnableListener() {
		
	}
	
	void OnDisable() {
		
	}
	
}
