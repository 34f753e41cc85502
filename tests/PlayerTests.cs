/*
 * Drives the player with key and touch commands and checks the body's velocity, its facing and the
 * colours of the on-screen buttons. Start.Stage passes the ready second, and Start.Clear turns off
 * the player's collider so obstacles cannot touch it.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void ArrowsAndKeysPushUpToMaxSpeedAndTurnThePlayerButNotWhileReady()
	{
		Start.Boot();
		// The left key held for 0.5 s of the ready second must leave the player still and facing
		// right.
		Start.Do("tap OnPlay", "key left", "wait 0.5");
		PlayerControl player = PlayerControl.instance;
		Start.Clear();
		Assert.Equal((0f, true), (player.rigidbody2D.velocity.x, player.facingRight));
		// Waiting 0.6 s more ends the ready second, 1.1 s after OnPlay. Touching left then gives
		// −5, turns the player left and mirrors localScale.x to −1.
		Start.Do("key none", "wait 0.6", "touch left", "wait 0.5");
		Assert.Equal((-5f, false, -1f), (player.rigidbody2D.velocity.x, player.facingRight, player.transform.localScale.x));
		Start.Do("touch none", "key right", "wait 0.1");
		Assert.Equal((5f, true, 1f), (player.rigidbody2D.velocity.x, player.facingRight, player.transform.localScale.x));
	}

	[Fact]
	public void OneJumpPerTapFromTheGroundOrAWallAndNoneInTheAir()
	{
		Start.Boot();
		Start.Stage(1);
		Rigidbody2D body = PlayerControl.instance.rigidbody2D;
		Start.Do("touch jump", "wait 0.5");
		Assert.Equal(20f, body.velocity.y, 3);
		// Moving the ground away leaves the player in the air, where a second tap must not change
		// the vertical speed.
		Start.Find<Transform>("Ground").position = new Vector3(0, 50, 0);
		Start.Do("touch jump", "wait 0.1");
		Assert.Equal(20f, body.velocity.y, 3);
		GameObject wall = new GameObject("Wall");
		wall.tag = "Wall";
		wall.AddComponent<BoxCollider2D>();
		wall.transform.position = PlayerControl.instance.transform.position + new Vector3(0.5f, 0, 0);
		// A Wall-tagged collider 0.5 to the right allows another jump, taking velocity.y from 20
		// to 40.
		Start.Do("wait 0.02", "touch jump", "wait 0.1");
		Assert.Equal(40f, body.velocity.y, 3);
	}

	[Fact]
	public void OnScreenButtonsAreGreenWhileHeld()
	{
		Start.Boot();
		Start.Stage(1);
		TouchManager touch = TouchManager.instance;
		Start.Do("touch left");
		Assert.Equal((Color.green, Color.white), (touch.leftButton.color, touch.rightButton.color));
		Start.Do("touch none");
		Assert.Equal((Color.white, Color.white), (touch.leftButton.color, touch.rightButton.color));
		Start.Do("touch jump");
		Assert.Equal((Color.green, Color.green), (touch.jumpButton.color, touch.jumpButton1.color));
		Start.Do("touch none");
		Assert.Equal(Color.white, touch.jumpButton.color);
	}

	[Fact]
	public void AMovingBoxOverTheHeadBecomesATrigger()
	{
		Start.Boot();
		Start.Stage(1);
		GameObject box = new GameObject("Box");
		box.tag = "movingbox";
		BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
		// A movingbox-tagged box 1.2 above the player's head must become a trigger. Once the box
		// is moved far away, escapeBox turns true.
		box.transform.position = PlayerControl.instance.transform.position + new Vector3(0, 1.2f, 0);
		Start.Do("wait 0.02");
		Assert.Equal((true, false), (collider.isTrigger, PlayerControl.instance.escapeBox));
		box.transform.position = new Vector3(0, 20, 0);
		Start.Do("wait 0.02");
		Assert.True(PlayerControl.instance.escapeBox);
	}
}
