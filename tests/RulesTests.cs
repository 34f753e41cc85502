/*
 * Checks saving and loading of the settings, the best-score rule and muting, calling Game's static
 * members directly and reading PlayerPrefs.
 */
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
		Start.Boot();
		AudioSource[] sources = Start.Sounds();

		Game.MuteSound(true);
		// Sounds() gives 0 music, 1 click and 5 death, so muting sound mutes sources 1 and 5 but
		// leaves 0 alone.
		Assert.Equal((false, true, true), (sources[0].mute, sources[1].mute, sources[5].mute));
		Assert.False(Game.onSound);
		Game.MuteMusic(true);
		Game.MuteSound(false);
		Assert.Equal((true, false, false), (sources[0].mute, sources[1].mute, sources[5].mute));
		Assert.Equal(0, PlayerPrefs.GetInt("onMusic", 1));

		// Effect 2 (knife and star) plays on source 3. A repeat 0.4 s after the first play is
		// dropped, while one 0.6 s after it plays.
		SoundManager.PlaySound(2);
		Host.Frame(0.4f);
		SoundManager.PlaySound(2);
		Assert.Equal(1, sources[3].plays);
		Host.Frame(0.2f);
		SoundManager.PlaySound(2);
		Assert.Equal(2, sources[3].plays);
	}
}
