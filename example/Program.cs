/*
 * Drives the game from a text console: Main boots the scenes, then for each input line echoes it,
 * passes it to Run and prints a snapshot of the loaded scene with Show. Run either calls a method
 * on the scene's controller directly or changes the held input kept in the static finger and key
 * fields, then advances some 1/60-second frames. Frame copies that held input into Input before
 * Host.Frame and clears the one-frame parts afterwards. Show and Press search the live objects on
 * every call, so they follow scene loads without holding references.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start. Unity is the host that loads these scripts; with no Unity here, this program does the
/// host's part: it opens the title screen, takes one command a line from standard input, runs the
/// frames at 60 per second and prints what the screen shows.
/// </summary>
public static class Program
{
	/// <summary>
	/// The held on-screen button and keyboard key, by command word; each stays held across frames
	/// until a later touch or key command replaces it, and "none" releases it.
	/// </summary>
	static string finger = "none", key = "none";
	/// <summary>
	/// Set by a touch or key command and cleared after the next frame, so a touch begins and a jump
	/// registers only once.
	/// </summary>
	static bool fingerDown, keyDown;

	public static void Main(string[] args)
	{
		// Exactly two arguments give the screen width and height; any other count uses 1920 by
		// 1080.
		Scenes.Boot(args.Length == 2 ? int.Parse(args[0]) : 1920, args.Length == 2 ? int.Parse(args[1]) : 1080);
		Show();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Run(line);
			Show();
		}
		if (Host.quit)
			Console.WriteLine("the game quit");
	}

	/// <summary>tap METHOD, toggle sound|music, touch left|right|jump|none, key left|right|jump|none,
	/// click, back, wait SECONDS; each but wait runs one frame.</summary>
	public static void Run(string line)
	{
		// The appended empty word lets one-word commands read words[1]; a blank line leaves
		// words[0] empty and falls through to the help text.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
		int frames = 1;
		switch (words[0])
		{
			case "tap":
				Press(words[1]);
				break;
			case "toggle":
				Toggle toggle = Object.FindObjectsOfType<Toggle>().First(t => t.name == words[1]);
				toggle.isOn = !toggle.isOn;
				Press(words[1] == "sound" ? "MuteSound" : "MuteMusic");
				break;
			case "touch":
				finger = words[1];
				fingerDown = true;
				break;
			case "key":
				key = words[1];
				keyDown = true;
				break;
			case "click":
				Input.mouseUp = true;
				break;
			case "back":
				Input.keys.Add(KeyCode.Escape);
				break;
			case "wait":
				// At 60 frames a second, "wait 0.5" runs 30 frames and "wait 0" runs none.
				frames = (int)Math.Round(float.Parse(words[1]) * 60);
				break;
			default:
				Console.WriteLine("commands: tap METHOD, toggle sound|music, touch left|right|jump|none, key left|right|jump|none, click, back, wait SECONDS");
				return;
		}
		for (int i = 0; i < frames; i++)
			Frame();
	}

	/// <summary>A button press: that public method of the scene's controller.</summary>
	static void Press(string method)
	{
		MonoBehaviour controller = (MonoBehaviour)Object.FindObjectOfType(typeof(MainScreen)) ?? (MonoBehaviour)Object.FindObjectOfType(typeof(GamePlayManager)) ?? (MonoBehaviour)Object.FindObjectOfType(typeof(TutorialManager));
		// Only public methods with no parameters are found, so a button name works here only when
		// it matches such a method on the controller.
		MethodInfo press = controller.GetType().GetMethod(method, Type.EmptyTypes);
		if (press == null)
			Console.WriteLine("no button calls " + method + " here");
		else
			press.Invoke(controller, null);
	}

	static void Frame()
	{
		Input.horizontal = key == "left" ? -1 : key == "right" ? 1 : 0;
		Input.jumpDown = key == "jump" && keyDown;
		// A held finger is one touch at that button's centre: Began on its first frame, Stationary
		// on later ones.
		Input.touches = finger == "none" ? new Touch[0] : new[] { new Touch { position = ScreenPoint(finger), phase = fingerDown ? TouchPhase.Began : TouchPhase.Stationary } };
		keyDown = fingerDown = false;
		Host.Frame(1 / 60f);
		// Clearing these after the frame makes click and back last exactly one frame.
		Input.mouseUp = false;
		Input.keys.Clear();
	}

	/// <summary>The screen pixel at the middle of that on-screen button, or the corner when it is not shown.</summary>
	static Vector2 ScreenPoint(string button)
	{
		string tag = char.ToUpper(button[0]) + button.Substring(1) + "Button";
		BoxCollider2D box = Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(b => b.tag == tag);
		if (box == null)
			return Vector2.zero;
		Camera camera = Camera.main;
		// Half the view in world units: with size 5 on 1920 by 1080, width is 5 * 1920 / 1080 ≈
		// 8.89, so an offset of -8.89 maps to pixel 0 and an offset of 0 to pixel 960.
		float height = camera.orthographicSize, width = height * Screen.width / Screen.height;
		Vector3 p = box.transform.position - camera.transform.position;
		return new Vector2((p.x / width + 1) * Screen.width / 2, (p.y / height + 1) * Screen.height / 2);
	}

	static void Show()
	{
		Console.WriteLine("[" + Host.scenes[Application.loadedLevel].name + "] status " + Game.status + ", level " + Game.curLevel + ", tutorial " + Game.tutorial_mode + ", time scale " + Time.timeScale);
		Console.WriteLine("  texts: " + string.Join(", ", Object.FindObjectsOfType<Text>().Select(t => t.name + " \"" + t.text + "\"")));
		Console.WriteLine("  buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.name)));
		Console.WriteLine("  toggles: " + string.Join(", ", Object.FindObjectsOfType<Toggle>().Select(t => t.name + (t.isOn ? " on (muted)" : " off"))));
		Console.WriteLine("  panels: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("Panel")).Select(t => t.name)));
		AudioSource[] sources = SoundManager.Instance().gameObject.GetComponents<AudioSource>();
		Console.WriteLine("  banner " + (Singleton<AdManager>.Instance.bannerShown ? "shown" : "hidden")
			+ "; music: " + (sources[0].isPlaying ? sources[0].clip.name : "none") + (sources[0].mute ? " (muted)" : "")
			+ "; effects: " + string.Join(" ", sources.Skip(1).Where(s => s.isPlaying).Select(s => s.clip.name)) + (sources[1].mute ? " (muted)" : ""));
		PlayerControl player = PlayerControl.instance;
		if (player != null)
			Console.WriteLine("  player at " + player.transform.position + ", velocity " + player.rigidbody2D.velocity + ", facing " + (player.facingRight ? "right" : "left")
				+ (player.bloodSprite.activeSelf ? ", blood" : "") + (TouchManager.instance.gameObject.activeInHierarchy ? "; on-screen buttons: left " + Shade(TouchManager.instance.leftButton)
				+ ", right " + Shade(TouchManager.instance.rightButton) + ", jump " + Shade(TouchManager.instance.jumpButton) : ""));
		Console.WriteLine("  obstacles: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Where(t => t.tag == "Obstacle" || t.name == "Alarm").Select(t => t.name + " " + t.position)));
	}

	static string Shade(SpriteRenderer sprite)
	{
		return sprite.color.Equals(Color.green) ? "green" : "white";
	}
}
