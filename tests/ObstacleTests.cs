/*
 * Checks each obstacle's timing and path by playing a real stage. Play boots the game, opens the
 * given level, turns off the player's collider so no obstacle ends the run, and steps frames until
 * play begins. Runs samples a position after every 0.02 wait and records Time.time whenever the
 * caller's test says the obstacle jumped to a new start. EveryThreeToFiveSeconds then checks the
 * gaps between those times.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ObstacleTests
{
	/// <summary>Opens a stage at that level and runs to the first frame of play.</summary>
	static void Play(int level)
	{
		Start.Boot();
		Start.Do("tap OnPlay");
		Game.curLevel = level;
		Start.Clear();
		Start.Until(() => Game.status == Game.Status.play);
	}

	/// <summary>The times at which the obstacle starts a new run over that many seconds: when it jumps back.</summary>
	static List<float> Runs(Transform obstacle, float seconds, System.Func<Vector3, Vector3, bool> jumpedBack)
	{
		List<float> runs = new List<float>();
		Vector3 last = obstacle.position;
		// The step count is seconds times 60 waits of 0.02; for 16 that is 960 samples.
		for (int i = 0; i < seconds * 60; i++)
		{
			Start.Do("wait 0.02");
			if (jumpedBack(last, obstacle.position))
				runs.Add(Time.time);
			last = obstacle.position;
		}
		return runs;
	}

	static void EveryThreeToFiveSeconds(List<float> runs)
	{
		for (int i = 1; i < runs.Count; i++)
			Assert.InRange(runs[i] - runs[i - 1], 3f, 5.04f);
	}

	[Fact]
	public void KnifeFallsFromAboveTheTopAtARandomX()
	{
		Play(1);
		Transform knife = Start.Find<Transform>("Knife");
		Assert.Equal(Game.screenTop + 2, knife.position.y);
		// Each knife run begins at a new random x, so a change of x marks a run.
		List<float> runs = Runs(knife, 16, (last, now) => now.x != last.x);
		Assert.InRange(runs.Count, 4, 6);
		EveryThreeToFiveSeconds(runs);
		// Sounds()[3] is the knife-and-star effect (index 0 is the music), so it plays once per
		// run.
		Assert.Equal(runs.Count, Start.Sounds()[3].plays);
		Start.Until(() => knife.position.y > Game.screenTop);
		Assert.InRange(knife.position.x, Game.screenLeft + 0.5f, Game.screenRight - 0.5f);
		float y = knife.position.y;
		Start.Do("wait 0.5");
		// The knife falls at 0.8 of 2·screenTop + 4 per second. At the default 1920×1080 boot
		// screenTop is 5, giving 11.2 per second and 5.6 in the half second, checked to one
		// decimal place.
		Assert.Equal(y - 0.5f * (Game.screenTop * 2 + 4) * 0.8f, knife.position.y, 1);
	}

	[Fact]
	public void NailWarnsForASecondAndRisesAfterHalfASecondForASecond()
	{
		Play(2);
		NailObstacle nail = (NailObstacle)Object.FindObjectOfType(typeof(NailObstacle));
		Start.Until(() => nail.alarmObject.activeSelf);
		Assert.Equal(Game.screenBottom, nail.transform.position.y);
		Assert.InRange(nail.transform.position.x, Game.screenLeft + 0.5f, Game.screenRight - 0.5f);
		// Timed from the alarm appearing, the obstacle is off at 0.45 s and rising between −0.6
		// and 0 at 0.6 s. At 1.1 s the alarm is gone and the obstacle is above 0.77; it is still
		// out at 1.95 s and gone by 2.15 s.
		Start.Do("wait 0.45");
		Assert.Equal((true, false), (nail.alarmObject.activeSelf, nail.obstacleObject.activeSelf));
		Start.Do("wait 0.15");
		Assert.True(nail.obstacleObject.activeSelf);
		Assert.InRange(nail.obstacleObject.transform.localPosition.y, -0.6f, 0);
		Start.Do("wait 0.5");
		Assert.Equal((false, true), (nail.alarmObject.activeSelf, nail.obstacleObject.transform.localPosition.y > 0.77f));
		Start.Do("wait 0.85");
		Assert.True(nail.obstacleObject.activeSelf);
		Start.Do("wait 0.2");
		Assert.False(nail.obstacleObject.activeSelf);
	}

	[Fact]
	public void SawRunsTheEdgesTurningInItsSenseWithItsLoopSoundOnlyInPlay()
	{
		Play(4);
		SawObstacle saw = (SawObstacle)Object.FindObjectOfType(typeof(SawObstacle));
		// The saw's x is 0 until it is placed, so its first move off 0 is its start on the top
		// edge, relationPos of the way to the right edge.
		Start.Until(() => saw.transform.position.x != 0);
		Assert.Equal((saw.relationPos * Game.screenRight, Game.screenTop), (saw.transform.position.x, saw.transform.position.y));
		Start.Until(() => saw.transform.position.x == Game.screenRight);
		Start.Do("wait 0.5");
		Assert.Equal(Game.screenRight, saw.transform.position.x);
		Assert.True(saw.transform.position.y < Game.screenTop);

		// Sounds()[4] is the saw loop. Turning sound back on while paused must not restart it.
		AudioSource loop = Start.Sounds()[4];
		Assert.True(loop.isPlaying);
		Start.Do("toggle sound");
		Assert.False(loop.isPlaying);
		Start.Do("toggle sound", "tap OnPause");
		Assert.False(loop.isPlaying);
	}

	[Fact]
	public void StarsCrossFromTheirSideAtARandomY()
	{
		Play(7);
		StarObstacle[] stars = Object.FindObjectsOfType<StarObstacle>();
		// The stars come back in the order their objects were made. The first must move right from
		// 2 left of the screen, and the second the reverse.
		Assert.Equal(new[] { 1, -1 }, stars.Select(s => s.direction));
		Assert.Equal((Game.screenLeft - 2, Game.screenRight + 2), (stars[0].transform.position.x, stars[1].transform.position.x));
		List<float> runs = Runs(stars[0].transform, 16, (last, now) => now.y != last.y);
		Assert.InRange(runs.Count, 3, 6);
		EveryThreeToFiveSeconds(runs);
		foreach (StarObstacle star in stars)
		{
			// Near the middle (|x| < 4), each star must lie inside the vertical margins and, one
			// step later, have moved in the sign of its direction.
			Start.Until(() => Mathf.Abs(star.transform.position.x) < 4);
			Assert.InRange(star.transform.position.y, Game.screenBottom + 0.5f, Game.screenTop - 0.5f);
			float x = star.transform.position.x;
			Start.Do("wait 0.02");
			Assert.Equal(star.direction, Mathf.Sign(star.transform.position.x - x));
		}
	}
}
