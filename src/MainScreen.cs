/*
 * Runs the title screen. Start loads saved settings, initializes the Facebook, ad and shop
 * managers, syncs the mute toggles and best score, and starts menu music. Update polls each frame:
 * it quits on Escape and swaps which buttons are visible by login and ad-removal state. Each
 * button handler plays a click when sound is on, then starts play at level 1, opens the tutorial
 * or a Facebook action, or sends purchase and restore of the "adsremoveitem" item through
 * ShopItemManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainScreen : MonoBehaviour {

	public Toggle soundToggleButton;
	public Toggle musicToggleButton;
	public Text bestScoreText;

	public Button facebookConnectButton;
	public Button inviteFriendButton;

	public Button adPurchaseButton;
	public Button restorePurchaseButton;

	// Use this for initialization
	void Start () {
		// Runs before the toggles and best-score text below read Game's fields.
		Game.LoadSetting ();
		
		Singleton<FacebookManager>.Instance.OnInit ();

		Singleton<AdManager>.Instance.Init ();

		Singleton<ShopItemManager>.Instance.Initialize ();

		// A toggle that is on means muted, hence the negation.
		soundToggleButton.isOn = !Game.onSound;
		musicToggleButton.isOn = !Game.onMusic;

		Debug.Log (Game.onSound + " , " + Game.onMusic);

		bestScoreText.text = "YOUR BEST : " + Game.bestScore.ToString();

		SoundManager.Instance ().StopAllSounds ();
		SoundManager.PlayMusic (0, true);
		Game.MuteMusic (musicToggleButton.isOn);
		Game.MuteSound (soundToggleButton.isOn);
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is polled every frame and quits before any button update.
		if (Input.GetKey (KeyCode.Escape)) {
			Application.Quit ();
			return;
		}

		if (Singleton<FacebookManager>.Instance.IsLoggedIn ()) {
			facebookConnectButton.gameObject.SetActive(false);
			inviteFriendButton.gameObject.SetActive(true);
		}
		else {
			facebookConnectButton.gameObject.SetActive(true);
			inviteFriendButton.gameObject.SetActive(false);
		}

		// Once ads are removed both purchase buttons hide; the restore button is hidden in both
		// branches.
		if (!Game.isRemoveAds) {
			adPurchaseButton.gameObject.SetActive(true);
			restorePurchaseButton.gameObject.SetActive(false);
		}
		else {
			adPurchaseButton.gameObject.SetActive(false);
			restorePurchaseButton.gameObject.SetActive(false);
		}
	}

	#region Button Event

	public void OnPlay() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		// Every new game starts at level 1, whatever level was saved.
		Game.curLevel = 1;
		Application.LoadLevel ("Play");
	}

	public void OnConnectFacebook() {

		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Singleton<FacebookManager>.Instance.OnConnectFacebook();
	}

	public void InviteFriends() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Singleton<FacebookManager>.Instance.InviteFriendPopup();
	}

	public void MuteSound() {
		
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Game.MuteSound (soundToggleButton.isOn);
	}
	
	public void MuteMusic() {
		
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Game.MuteMusic (musicToggleButton.isOn);
	}

	public void AdRemove() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}
		
		// selectedShopItem is set before OnItemPurchase is called; RestorePurchase repeats the
		// same selection before OnRestorePurchase.
		Singleton<ShopItemManager>.Instance.selectedShopItem = Singleton<ShopItemManager>.Instance.FindShopItem("adsremoveitem");
		
		Singleton<ShopItemManager>.Instance.OnItemPurchase();
		
	}
	
	public void RestorePurchase() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}
		
		Singleton<ShopItemManager>.Instance.selectedShopItem = Singleton<ShopItemManager>.Instance.FindShopItem("adsremoveitem");
		
		Singleton<ShopItemManager>.Instance.OnRestorePurchase();
	}

	public void MoveToTutorial() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Application.LoadLevel ("Tutorial");
	}

	#endregion
}
