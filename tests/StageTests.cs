/*
 * Plays whole stages through Start's commands. Checks the ready second, the 30-second clock,
 * winning, dying, the end panels, replay and pause. Reads the stage's UI texts, the saved
 * PlayerPrefs and the ad and Facebook managers' flags and counters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
	[Fact]
	public void StartsAfterTheReadySecondWithItsLevelsObstacles()
	{
		Start.Boot();
		Start.Do("tap OnPlay");
		Game.curLevel = 3;
		// curLevel is set after OnPlay. At 0.9 s the stage is still ready with no level text, and
		// by 1.1 s play has begun.
		Start.Do("wait 0.9");
		Assert.Equal(Game.Status.ready, Game.status);
		Assert.Null(Start.Find<Text>("Level"));
		Start.Do("wait 0.2");
		GamePlayManager stage = GamePlayManager.instance;
		Assert.Equal((Game.Status.play, "3 LEVEL", "30 s"), (Game.status, stage.curLevelText.text, stage.remainTime.text));
		// Level 3 must enable levels[2] alone, since level n is at index n − 1.
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(n => stage.levels[n].activeSelf));
		Assert.Equal((true, false), (stage.touchController.activeSelf, AdManager.Instance.bannerShown));
		Assert.Equal(("stage", true), (Start.Sounds()[0].clip.name, Start.Sounds()[0].isPlaying));
	}

	[Fact]
	public void CountsDownAndFlashesInTheLastTenSeconds()
	{
		Start.Boot();
		GamePlayManager stage = Start.Stage(1);
		// The clock starts at 30. After 15 s it reads 15 with no flashing; after 21 s it reads 9
		// and flashes.
		Start.Do("wait 15");
		Assert.Equal(("15 s", false), (stage.remainTime.text, stage.flashAnim.enabled));
		Start.Do("wait 6");
		Assert.Equal(("9 s", true), (stage.remainTime.text, stage.flashAnim.enabled));
	}

	[Fact]
	public void WinsAtZeroSavesTheBestAndNoObstacleStartsANewRun()
	{
		Start.Boot();
		GamePlayManager stage = Start.Stage(4);
		Start.Do("wait 30");
		Assert.Equal((Game.Status.game_win, true, true), (Game.status, stage.WinPanel.activeSelf, AdManager.Instance.bannerShown));
		Assert.Equal(("4 Level Passed !!!", "Your Best : 4", 4), (stage.passLevelText.text, stage.bestpassText.text, PlayerPrefs.GetInt("bestScore", 0)));
		string[] obstacles = { "Knife", "Nail", "Star", "Saw" };
		// Positions taken 2 s after the win must hold 5.5 s later. That is longer than the 3 to 5
		// s gap between runs, so no obstacle started a new run.
		Start.Do("wait 2");
		Vector3[] places = obstacles.Select(o => Start.Find<Transform>(o).position).ToArray();
		Start.Do("wait 5.5");
		Assert.Equal(places, obstacles.Select(o => Start.Find<Transform>(o).position));
	}

	[Fact]
	public void NextLevelShowsTheNextAndLevelTenCompletes()
	{
		Start.Boot();
		Start.Stage(5);
		Start.Do("wait 30", "tap NextLevel", "wait 1.1");
		Assert.Equal((6, 6, "6 LEVEL"), (Game.curLevel, PlayerPrefs.GetInt("curLevel", 0), GamePlayManager.instance.curLevelText.text));
		GamePlayManager stage = Start.Stage(10);
		Start.Do("wait 30");
		Assert.Equal(("CONGRATURATIONS", "BEST LEVEL 10", "YOUR LEVEL : 10"), (stage.gameOverTitile.text, stage.gameOverBestLevelText.text, stage.gameOverLevelText.text));
	}

	[Fact]
	public void ObstaclesOnThePlayerEndTheRunOnce()
	{
		Start.Boot();
		// Connecting Facebook first lets the death post the score. Passing false to Stage keeps
		// the player's collider on, so hits count.
		Start.Do("tap OnConnectFacebook");
		GamePlayManager stage = Start.Stage(3, false);
		// Two obstacles strike in one frame, yet the death sound (source 5) plays once and the
		// full-screen ad shows once.
		Start.Hit("Knife", "Star");
		Assert.Equal((Game.Status.game_over, true), (Game.status, PlayerControl.instance.bloodSprite.activeSelf));
		Assert.Equal((1, 1, true), (Start.Sounds()[5].plays, AdManager.Instance.fullScreenShown, AdManager.Instance.bannerShown));
		Assert.Equal((3, 3, true), (PlayerPrefs.GetInt("bestScore", 0), FacebookManager.Instance.postedScore, stage.shareButton.gameObject.activeSelf));
		// The game-over panel must still be hidden 1.4 s after death, and its texts are filled by
		// 1.5 s.
		Start.Do("wait 1.4");
		Assert.False(stage.GameOverPanel.activeSelf);
		Start.Do("wait 0.1");
		Assert.Equal(("GAME OVER", "YOUR BEST: 3", "Levels: 3"), (stage.gameOverTitile.text, stage.gameOverBestLevelText.text, stage.gameOverLevelText.text));
	}

	[Fact]
	public void ReplayRestartsAtSixShareSharesAndQuitGoesToTheTitle()
	{
		Start.Boot();
		Start.Stage(7, false);
		Start.Hit("Knife");
		Start.Do("wait 1.5", "tap ShareGame", "tap ReplayGame", "wait 1.1");
		// Dying on level 7 and replaying restarts at level 6, which is saved as curLevel.
		Assert.Equal((1, 6, "6 LEVEL"), (FacebookManager.Instance.shares, PlayerPrefs.GetInt("curLevel", 0), GamePlayManager.instance.curLevelText.text));
		Start.Do("tap OnPause", "tap QuitGame");
		// Quitting from pause returns to scene 0, resets curLevel to 1 and restores timeScale to
		// 1.
		Assert.Equal((0, 1, 1f), (Application.loadedLevel, Game.curLevel, Time.timeScale));
	}

	[Fact]
	public void PauseFreezesTheClockOnlyInPlay()
	{
		Start.Boot();
		// A pause during the ready second leaves the status at ready; only a pause once play has
		// begun freezes playTime.
		Start.Do("tap OnPlay", "tap OnPause");
		Start.Clear();
		Assert.Equal((Game.Status.ready, true), (Game.status, AdManager.Instance.bannerShown));
		Start.Do("wait 1.1", "tap OnPause");
		float left = Game.playTime;
		Start.Do("wait 3");
		Assert.Equal((Game.Status.pause, left, true), (Game.status, Game.playTime, GamePlayManager.instance.GamePausePanel.activeSelf));
		Start.Do("tap OnResume", "wait 1");
		// One second after resuming, the clock has lost one second, give or take 0.05.
		Assert.InRange(Game.playTime, left - 1.05f, left - 0.95f);
	}
}
