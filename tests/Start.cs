using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Runs the game as the start does, from a first launch with nothing saved.</summary>
static class Start
{
	public static void Boot(int width = 1920, int height = 1080)
	{
		PlayerPrefs.DeleteAll();
		Game.status = Game.Status.ready;
		Game.tutorial_mode = Game.TutorialMode.none;
		Scenes.Boot(width, height);
		Do("touch none", "key none");
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	/// <summary>Opens a stage at that level and lets its ready second pass.</summary>
	public static GamePlayManager Stage(int level, bool clear = true)
	{
		Do("tap OnPlay");
		Game.curLevel = level;
		if (clear)
			Clear();
		Do("wait 1.1");
		return GamePlayManager.instance;
	}

	/// <summary>Keeps the obstacles from reaching the player, for the runs that must not end by chance.</summary>
	public static void Clear()
	{
		PlayerControl.instance.GetComponent<BoxCollider2D>().enabled = false;
	}

	/// <summary>Moves those obstacles onto the player and runs one frame.</summary>
	public static void Hit(params string[] obstacles)
	{
		foreach (string obstacle in obstacles)
			Find<Transform>(obstacle).position = PlayerControl.instance.transform.position;
		Do("wait 0.02");
	}

	/// <summary>Runs frames until the condition holds, ten seconds at most.</summary>
	public static void Until(System.Func<bool> condition)
	{
		for (int i = 0; i < 600 && !condition(); i++)
			Do("wait 0.02");
	}

	public static T Find<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
	}

	/// <summary>Music first, then the effects: 0 click, 1 jump, 2 knife and star, 3 saw, 4 death.</summary>
	public static AudioSource[] Sounds()
	{
		return SoundManager.Instance().gameObject.GetComponents<AudioSource>();
	}
}
