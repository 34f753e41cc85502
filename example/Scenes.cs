/*
 * Builds the object trees of the three scenes in code and boots the engine on them. Boot clears
 * the host and registers the builders in build order, so each builder's index is its scene number.
 * It then marks Start for loading and runs one frame, which loads that scene and calls Start on
 * its objects. Each builder wires the controller's fields to children made by Make; the console
 * driver matches object names, so a button named after a controller method can be tapped by that
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the scenes Start (0), Play (1) and Tutorial (2), built in code with the objects
/// that Unity's scene files would hold (no art).
/// </summary>
public static class Scenes
{
	/// <summary>Starts the engine stand-in on a screen of that size and opens the title screen.</summary>
	public static void Boot(int width, int height)
	{
		// Destroys everything from an earlier boot, kept objects too, and zeroes the clock;
		// PlayerPrefs values are left as they were.
		Host.Reset();
		Screen.width = width;
		Screen.height = height;
		Host.scenes = new (string, System.Action)[] { ("Start", BuildStart), ("Play", BuildPlay), ("Tutorial", BuildTutorial) };
		Application.LoadLevel("Start");
		// LoadLevel only marks the scene as pending; this frame builds it before running Start,
		// FixedUpdate and Update.
		Host.Frame(1 / 60f);
	}

	static void BuildStart()
	{
		BuildCamera();
		// Built on every Start load; SoundManager's Awake keeps the first one and destroys the
		// rest. Each clip length is how long a non-looping play keeps isPlaying true.
		SoundManager sound = Make<SoundManager>("SoundManager", null);
		sound.musicClips = new[] { Clip("title", 60), Clip("stage", 60) };
		sound.soundClips = new[] { Clip("click", 0.2f), Clip("jump", 0.3f), Clip("knife", 0.5f), Clip("saw", 1), Clip("death", 1) };

		Transform canvas = new GameObject("Canvas").transform;
		MainScreen main = canvas.gameObject.AddComponent<MainScreen>();
		main.soundToggleButton = Make<Toggle>("sound", canvas);
		main.musicToggleButton = Make<Toggle>("music", canvas);
		main.bestScoreText = Make<Text>("BestScore", canvas);
		main.facebookConnectButton = Make<Button>("OnConnectFacebook", canvas);
		main.inviteFriendButton = Make<Button>("InviteFriends", canvas);
		main.adPurchaseButton = Make<Button>("AdRemove", canvas);
		main.restorePurchaseButton = Make<Button>("RestorePurchase", canvas);
		Make<Button>("OnPlay", canvas);
		Make<Button>("MoveToTutorial", canvas);
	}

	static void BuildPlay()
	{
		BuildCamera();
		Transform canvas = new GameObject("Canvas").transform;
		GamePlayManager manager = canvas.gameObject.AddComponent<GamePlayManager>();
		manager.soundToggleButton = Make<Toggle>("sound", canvas);
		manager.musicToggleButton = Make<Toggle>("music", canvas);
		manager.curLevelText = Make<Text>("Level", canvas);
		manager.remainTime = Make<Text>("Time", canvas);
		manager.remainTime.gameObject.AddComponent<Animator>();
		manager.pauseButton = Make<Button>("OnPause", canvas);

		manager.WinPanel = Panel("WinPanel", canvas, "NextLevel", "QuitGame");
		manager.passLevelText = Make<Text>("Passed", manager.WinPanel.transform);
		manager.bestpassText = Make<Text>("Best", manager.WinPanel.transform);

		manager.GameOverPanel = Panel("GameOverPanel", canvas, "ReplayGame", "QuitGame");
		// The game-over and pause panels start inactive, and so does the share button inside game
		// over; the win panel is left active.
		manager.GameOverPanel.SetActive(false);
		manager.gameOverTitile = Make<Text>("Title", manager.GameOverPanel.transform);
		manager.gameOverBestLevelText = Make<Text>("Best", manager.GameOverPanel.transform);
		manager.gameOverLevelText = Make<Text>("Levels", manager.GameOverPanel.transform);
		manager.shareButton = Make<Button>("ShareGame", manager.GameOverPanel.transform);
		manager.shareButton.gameObject.SetActive(false);

		manager.GamePausePanel = Panel("GamePausePanel", canvas, "OnResume", "QuitGame");
		manager.GamePausePanel.SetActive(false);

		manager.touchController = BuildTouchControls();
		BuildPlayer();
		// Level n holds n obstacles, the kinds in turn.
		manager.levels = new GameObject[10];
		// Level n+1 gets obstacles 0 through n, so Level3 holds a knife, a nail and a star, and
		// Level10 holds ten obstacles ending with a knife and a nail.
		for (int n = 0; n < 10; n++)
		{
			manager.levels[n] = new GameObject("Level" + (n + 1));
			for (int i = 0; i <= n; i++)
				BuildObstacle(i, manager.levels[n].transform);
		}
	}

	static void BuildTutorial()
	{
		BuildCamera();
		Transform canvas = new GameObject("Canvas").transform;
		TutorialManager tutorial = canvas.gameObject.AddComponent<TutorialManager>();
		tutorial.tutorialObjects = new[] { Label("MOVE LEFT AND RIGHT", canvas), Label("TAP JUMP", canvas), Label("TAP THE SCREEN", canvas), Label("WELL DONE", canvas) };
		tutorial.titleObject = Label("TUTORIAL", canvas);
		tutorial.remainText = Make<Text>("Time", canvas);
		tutorial.flashAnim = tutorial.remainText.gameObject.AddComponent<Animator>();
		tutorial.skipButton = Make<Button>("Skip", canvas);
		tutorial.finishButton = Make<Button>("Finish", canvas);
		tutorial.soundToggleButton = Make<Toggle>("sound", canvas);
		tutorial.musicToggleButton = Make<Toggle>("music", canvas);

		BuildTouchControls();
		BuildPlayer();
		tutorial.levelObject = new GameObject("TutorialLevel");
		BuildObstacle(0, tutorial.levelObject.transform);
		BuildObstacle(2, tutorial.levelObject.transform);
		tutorial.levelObject.SetActive(false);
	}

	static void BuildCamera()
	{
		Camera camera = Make<Camera>("Main Camera", null);
		camera.tag = "MainCamera";
	}

	static GameObject BuildTouchControls()
	{
		TouchManager touch = Make<TouchManager>("TouchController", null);
		// Offsets are pixels from the anchored corner, all 120 up: left at 120 and right at 320
		// from bottom-left, and the two jump buttons 120 and 320 in from bottom-right, both tagged
		// JumpButton.
		touch.leftButton = Control("LeftButton", touch.transform, CameraAnchor.AnchorSide.BottomLeft, 120);
		touch.rightButton = Control("RightButton", touch.transform, CameraAnchor.AnchorSide.BottomLeft, 320);
		touch.jumpButton = Control("JumpButton", touch.transform, CameraAnchor.AnchorSide.BottomRight, -120);
		touch.jumpButton1 = Control("JumpButton", touch.transform, CameraAnchor.AnchorSide.BottomRight, -320);
		return touch.gameObject;
	}

	/// <summary>An on-screen button on the TapControl layer, anchored to a bottom corner.</summary>
	static SpriteRenderer Control(string tag, Transform parent, CameraAnchor.AnchorSide side, float x)
	{
		CameraAnchor anchor = Make<CameraAnchor>(tag, parent);
		anchor.side = side;
		anchor.pixelOffset = new Vector2(x, 120);
		anchor.tag = tag;
		anchor.gameObject.layer = LayerMask.NameToLayer("TapControl");
		// A 1.5-unit square solid box, which ScreenPoint finds by its tag to aim a touch at.
		anchor.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
		return anchor.gameObject.AddComponent<SpriteRenderer>();
	}

	static void BuildPlayer()
	{
		// The player's default 1 by 1 box sits at y -3.5, so its bottom is at -4, the top of the
		// 40-wide ground centred at -4.5; groundCheck at -4.1 lies just inside the ground.
		PlayerControl player = Make<PlayerControl>("Player", null, 0, -3.5f);
		player.gameObject.AddComponent<BoxCollider2D>();
		player.gameObject.AddComponent<Rigidbody2D>();
		player.anim = player.gameObject.AddComponent<Animator>();
		player.bloodSprite = Make<SpriteRenderer>("Blood", player.transform).gameObject;
		Make<Transform>("groundCheck", player.transform, 0, -0.6f);
		// The head and side checks are triggers in the player's own object tree; Physics2D.Step
		// skips pairs under one root, so they never trigger on the player's body.
		Make<HeadChecker>("headCheck", player.transform, 0, 0.5f).gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		BoxCollider2D side = Make<SideCollider>("sideCheck", player.transform).gameObject.AddComponent<BoxCollider2D>();
		side.size = new Vector2(1.2f, 0.6f);
		side.isTrigger = true;

		BoxCollider2D ground = Make<BoxCollider2D>("Ground", null, 0, -4.5f);
		ground.size = new Vector2(40, 1);
		ground.gameObject.layer = LayerMask.NameToLayer("Ground");
	}

	/// <summary>Kinds in turn: knife, nail, star, saw; the next four of a kind go the other way.</summary>
	static void BuildObstacle(int i, Transform level)
	{
		// Delay grows by half a second per obstacle, so i 3 waits 1.5 s. Direction is 1 for i 0 to
		// 3 and 8 to 9 and -1 for 4 to 7, so the star at i 6 moves the other way.
		float delay = i * 0.5f;
		int direction = i / 4 % 2 == 0 ? 1 : -1;
		if (i % 4 == 0)
		{
			KnifeObstacle knife = Make<KnifeObstacle>("Knife", level);
			knife.delayTime = delay;
			Hit(knife.gameObject, 0.3f, 1);
		}
		else if (i % 4 == 1)
		{
			NailObstacle nail = Make<NailObstacle>("Nail", level);
			nail.delayTime = delay;
			nail.alarmObject = Make<SpriteRenderer>("Alarm", nail.transform, 0, 0.5f).gameObject;
			// The nail's hit box is on its NailSpike child, and the Alarm child is also listed
			// among the printed obstacles.
			nail.obstacleObject = Hit(Make<Transform>("NailSpike", nail.transform).gameObject, 0.4f, 1);
		}
		else if (i % 4 == 2)
		{
			StarObstacle star = Make<StarObstacle>("Star", level);
			star.delayTime = delay;
			star.direction = direction;
			Hit(star.gameObject, 0.6f, 0.6f);
		}
		else
		{
			SawObstacle saw = Make<SawObstacle>("Saw", level);
			saw.delayTime = delay;
			saw.direction = direction;
			saw.speed = 4;
			saw.relationPos = 0.5f;
			saw.sawObject = Hit(Make<Transform>("SawBlade", saw.transform).gameObject, 1.5f, 1.5f);
		}
	}

	static GameObject Hit(GameObject obstacle, float width, float height)
	{
		// The Obstacle tag is what the printed obstacle list filters on, and the trigger flag lets
		// Physics2D.Step report overlaps with boxes under other roots.
		obstacle.tag = "Obstacle";
		BoxCollider2D box = obstacle.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		return obstacle;
	}

	static GameObject Panel(string name, Transform canvas, params string[] buttons)
	{
		GameObject panel = Make<Transform>(name, canvas).gameObject;
		foreach (string button in buttons)
			Make<Button>(button, panel.transform);
		return panel;
	}

	static GameObject Label(string text, Transform canvas)
	{
		Text label = Make<Text>("Text", canvas);
		label.text = text;
		return label.gameObject;
	}

	static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	/// <summary>A new object holding a T, under parent at (x, y).</summary>
	static T Make<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(x, y, 0);
		// Every new object already has a Transform, so Make<Transform> returns that one rather
		// than adding a second.
		return obj.GetComponent<T>() ?? obj.AddComponent<T>();
	}
}
