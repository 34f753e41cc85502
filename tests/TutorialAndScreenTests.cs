/*
 * Runs the tutorial from its first step to its finish, then checks camera fitting and screen
 * anchors at two screen sizes.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class TutorialAndScreenTests
{
	[Fact]
	public void StepsLeadToASurvivalRunThatAHitRestartsThenFinish()
	{
		Start.Boot();
		// Each step moves on after its action: right, then left, then a jump with a 2.1 s wait,
		// then a click starts the survival run of step 4.
		Start.Do("tap MoveToTutorial", "key right", "wait 1.1");
		Assert.Equal(Game.TutorialMode.step1, Game.tutorial_mode);
		Start.Do("key left", "wait 1.1", "key none");
		Assert.Equal(Game.TutorialMode.step2, Game.tutorial_mode);
		Start.Do("key jump", "wait 2.1");
		Assert.Equal(Game.TutorialMode.step3, Game.tutorial_mode);
		Start.Do("click", "wait 0.1");
		Assert.Equal((Game.TutorialMode.step4, Game.Status.play), (Game.tutorial_mode, Game.status));

		Start.Hit("Knife");
		Assert.Equal(Game.Status.game_over, Game.status);
		// A hit in the tutorial revives the player 1.1 s later with the Revive trigger and the
		// clock back near 30.
		Start.Do("wait 1.1");
		Assert.Equal((Game.Status.play, "Revive"), (Game.status, PlayerControl.instance.anim.triggers[^1]));
		Assert.InRange(Game.playTime, 29.9f, 30f);

		Start.Clear();
		// Surviving 31 s with the collider off reaches step 5, which shows Finish and hides Skip.
		Start.Do("wait 31");
		TutorialManager tutorial = (TutorialManager)Object.FindObjectOfType(typeof(TutorialManager));
		Assert.Equal((Game.TutorialMode.step5, true, false), (Game.tutorial_mode, tutorial.finishButton.gameObject.activeSelf, tutorial.skipButton.gameObject.activeSelf));
		Start.Do("tap OnFinish");
		Assert.Equal((0, Game.TutorialMode.none), (Application.loadedLevel, Game.tutorial_mode));
	}

	[Fact]
	public void CamerasFitTheScreenAndAnchorsSitOnTheirSideAgainAfterAResize()
	{
		Start.Boot(1024, 768);
		Start.Stage(1);
		// The view keeps a half width of 5·1920/1080 ≈ 8.89, so at 1024×768 the half height is ≈
		// 6.67. Anchors sit 120 pixels in from their edge, scaled by world units per pixel.
		float top = 5f * 1920 / 1080 * 768 / 1024;
		Assert.Equal((top, 5f * 1920 / 1080), (Game.screenTop, Game.screenRight));
		Transform left = TouchManager.instance.leftButton.transform, jump = TouchManager.instance.jumpButton.transform;
		Assert.Equal(-top + 120 * top * 2 / 768, left.position.y, 3);
		Assert.Equal(Game.screenRight - 120 * Game.screenRight * 2 / 1024, jump.position.x, 3);

		CameraAnchor bar = new GameObject("Bar").AddComponent<CameraAnchor>();
		bar.side = CameraAnchor.AnchorSide.Top;
		bar.relativeOffset = new Vector2(0.25f, 0);
		bar.stretchType = CameraAnchor.StretchType.stretch;
		bar.pixelHeight = 540;
		Start.Do("wait 0.02");
		// Anchored to the top with an offset of 0.25, the bar sits at screenRight/2. Stretched at
		// pixelHeight 540, its y scale is 2·top/5 ≈ 2.67.
		Assert.Equal((Game.screenRight / 2, top, top * 2 / 5), (bar.transform.position.x, bar.transform.position.y, bar.transform.localScale.y));

		Screen.width = 1920;
		Screen.height = 1080;
		bar.stretchType = CameraAnchor.StretchType.fix;
		bar.pixelHeight = 2160;
		// Back at 1920×1080 the size returns to 5 and the left button sits at −5 + 120·10/1080 ≈
		// −3.89. A fixed bar of pixelHeight 2160 scales to 0.5.
		ScreenManager.Instance.Update2DCameras(1920, 1080, 1920, 1080);
		Assert.Equal((5f, -5 + 120 * 10f / 1080), (Camera.main.orthographicSize, left.position.y));
		Assert.Equal((5f, 0.5f, 0.5f), (bar.transform.position.y, bar.transform.localScale.x, bar.transform.localScale.y));
	}
}
