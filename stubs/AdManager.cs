// Stand-in for the ad service (banner and full-screen ads): nothing is drawn; it keeps what is
// shown, and shows nothing once the ads are removed.
using UnityEngine;

public class AdManager : Singleton<AdManager> {

	public bool bannerShown;
	public int fullScreenShown;

	public void Init() {
		Debug.Log ("AdManager: started");
	}

	public void ShowBannerAds() {
		bannerShown = !Game.isRemoveAds;
	}

	public void HideBannerAds() {
		bannerShown = false;
	}

	public void ShowFullScreenAds() {
		if (!Game.isRemoveAds) {
			fullScreenShown++;
			Debug.Log ("AdManager: full-screen ad");
		}
	}
}
