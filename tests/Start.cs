using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Runs the game as the start does, from a first launch with nothing saved.</summary>
static class Start
{
	public static void Boot()
	{
		PlayerPrefs.DeleteAll();
		Game.status = Game.Status.ready;
		Game.tutorial_mode = Game.TutorialMode.none;
		Scenes.Boot(1920, 1080);
		Do("touch none", "key none");
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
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
