using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void SettingsComeBackAndOnlyAHigherLevelIsTheBest()
	{
		PlayerPrefs.DeleteAll();
		Game.curLevel = 4;
		Game.bestScore = 7;
		Game.onSound = false;
		Game.onMusic = true;
		Game.isRemoveAds = true;
		Game.SaveSetting();
		Game.curLevel = 1;
		Game.bestScore = 0;
		Game.onSound = true;
		Game.isRemoveAds = false;
		Game.LoadSetting();
		Assert.Equal((4, 7, false, true, true), (Game.curLevel, Game.bestScore, Game.onSound, Game.onMusic, Game.isRemoveAds));

		Game.UpdateBestScore(6);
		Assert.Equal(7, PlayerPrefs.GetInt("bestScore", 0));
		Game.UpdateBestScore(8);
		Assert.Equal(8, PlayerPrefs.GetInt("bestScore", 0));
	}

	[Fact]
	public void MutingSilencesEffectsOrMusicAndAPlayingEffectGoesOn()
	{
		Host.Reset();
		Host.scenes = new (string, System.Action)[] { ("Start", () => {
			SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
			sound.musicClips = new[] { new AudioClip { length = 60 } };
			sound.soundClips = new[] { new AudioClip { length = 1 }, new AudioClip { length = 1 } };
		}) };
		Application.LoadLevel(0);
		Host.Frame(1 / 60f);
		AudioSource[] sources = SoundManager.Instance().gameObject.GetComponents<AudioSource>();

		Game.MuteSound(true);
		Assert.Equal((false, true, true), (sources[0].mute, sources[1].mute, sources[2].mute));
		Assert.False(Game.onSound);
		Game.MuteMusic(true);
		Game.MuteSound(false);
		Assert.Equal((true, false, false), (sources[0].mute, sources[1].mute, sources[2].mute));
		Assert.Equal(0, PlayerPrefs.GetInt("onMusic", 1));

		SoundManager.PlaySound(1);
		Host.Frame(0.5f);
		SoundManager.PlaySound(1);
		Assert.Equal(1, sources[2].plays);
		Host.Frame(0.6f);
		SoundManager.PlaySound(1);
		Assert.Equal(2, sources[2].plays);
	}

	[Fact]
	public void CamerasKeepTheDefaultWidthInView()
	{
		Host.Reset();
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		ScreenManager.Instance.Update2DCameras(1920, 1080, 1920, 1080);
		Assert.Equal(5f, camera.orthographicSize);
		ScreenManager.Instance.Update2DCameras(1920, 1080, 1024, 768);
		Assert.Equal(5f * 1920 / 1080, camera.orthographicSize * 1024 / 768, 4);
	}
}
