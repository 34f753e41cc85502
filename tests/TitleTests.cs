/*
 * Checks the title scene and its buttons: saved settings shown at boot, Play and the tutorial, and
 * the sound and music toggles in every scene. Also covers Facebook connect and invite, the
 * ad-removal purchase and the back key.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	[Fact]
	public void OpensWithTheSavedSettingsTheShopAndTitleMusic()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("bestScore", 3);
		PlayerPrefs.SetInt("onSound", 0);
		Scenes.Boot(1920, 1080);
		Assert.Equal("YOUR BEST : 3", Start.Find<Text>("BestScore").text);
		// A toggle's isOn means muted. Saved onSound 0 turns the sound toggle on, while music,
		// with nothing saved, stays playing.
		Assert.Equal((true, false), (Start.Find<Toggle>("sound").isOn, Start.Find<Toggle>("music").isOn));
		Assert.NotNull(ShopItemManager.Instance.FindShopItem("adsremoveitem"));
		Assert.Equal(("title", true, false), (Start.Sounds()[0].clip.name, Start.Sounds()[0].isPlaying, Start.Sounds()[0].mute));
		Assert.True(Start.Sounds()[1].mute);
	}

	[Fact]
	public void PlayOpensLevelOneAndTutorialTheTutorial()
	{
		Start.Boot();
		Game.curLevel = 5;
		Start.Do("tap OnPlay");
		// Play opens scene 1 at level 1, ignoring the 5 set in curLevel.
		Assert.Equal((1, 1), (Application.loadedLevel, Game.curLevel));
		Start.Do("tap QuitGame", "tap MoveToTutorial", "wait 0.1");
		Assert.Equal((2, Game.TutorialMode.step1), (Application.loadedLevel, Game.tutorial_mode));
	}

	[Fact]
	public void TogglesMuteAndSaveEverywhereAndTheClickNeedsSound()
	{
		Start.Boot();
		foreach (string scene in new[] { "Start", "Play", "Tutorial" })
		{
			Application.LoadLevel(scene);
			Start.Do("wait 0.1", "toggle music");
			Assert.Equal((false, true, 0), (Game.onMusic, Start.Sounds()[0].mute, PlayerPrefs.GetInt("onMusic", 1)));
			Start.Do("toggle music");
			Assert.Equal((true, false), (Game.onMusic, Start.Sounds()[0].mute));
		}
		Start.Do("toggle sound", "wait 0.5");
		Assert.Equal((false, true, 0), (Game.onSound, Start.Sounds()[1].mute, PlayerPrefs.GetInt("onSound", 1)));
		int clicks = Start.Sounds()[1].plays;
		Start.Do("toggle music");
		// With sound off, toggling music must not play the click on source 1.
		Assert.Equal(clicks, Start.Sounds()[1].plays);
	}

	[Fact]
	public void FacebookConnectShowsInviteAndInviteOpensThePopup()
	{
		Start.Boot();
		Start.Do("tap OnConnectFacebook");
		Assert.Null(Start.Find<Button>("OnConnectFacebook"));
		Start.Do("tap InviteFriends");
		Assert.Equal(1, FacebookManager.Instance.invites);
	}

	[Fact]
	public void RemoveAdsStaysUnpaidUntilTheStoreReportsItBought()
	{
		Start.Boot();
		int answers = 0;
		System.Action<string, string> failed = (sku, error) => answers++;
		GoogleIABAgent.OnPurchaseFailed += failed;
		Start.Do("tap AdRemove");
		// Tapping AdRemove before StartPurchase gets exactly one failure answer and buys nothing.
		// After StartPurchase, no failure comes.
		Assert.Equal((1, false, false), (answers, Game.isRemoveAds, ShopItemManager.Instance.IsStartPurchase()));

		ShopItemManager.Instance.StartPurchase();
		Start.Do("tap AdRemove");
		// The handler is removed before asserting, so the static event keeps no closure from this
		// test.
		GoogleIABAgent.OnPurchaseFailed -= failed;
		Assert.Equal(1, answers);
		// The store's completion for the adsremoveitem sku sets isRemoveAds and saves it. It also
		// ends the purchase, removes the button and stops banners from showing.
		GoogleIABAgent.OnPurchaseCompleted(new GoogleIABReceipt { sku = "adsremoveitem" });
		Start.Do("wait 0.1");
		Assert.Equal((true, 1, false), (Game.isRemoveAds, PlayerPrefs.GetInt("isRemoveAds", 0), ShopItemManager.Instance.IsStartPurchase()));
		Assert.Null(Start.Find<Button>("AdRemove"));
		AdManager.Instance.ShowBannerAds();
		Assert.False(AdManager.Instance.bannerShown);
	}

	[Fact]
	public void BackQuits()
	{
		Start.Boot();
		Start.Do("back");
		Assert.True(Host.quit);
	}
}
