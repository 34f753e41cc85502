// Stand-in for the Unity engine's player loop and services: Host runs the frames (Start, FixedUpdate,
// triggers, Update, coroutines) and scene loads that Unity would run; Application, Time, Screen,
// Input, PlayerPrefs and the rest hold only the members the game's scripts call, and the host
// program sets the screen and the input.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double wakeAt;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static double clock;
		static int pendingLevel = -1;
		internal static bool building;

		/// <summary>The scenes in build order, each with the host's builder that creates its objects.</summary>
		public static (string name, Action build)[] scenes = new (string, Action)[0];
		public static bool quit;

		/// <summary>Destroys every object, kept ones too, and starts the clock again.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					Object.Destroy(go);
			routines.Clear();
			Physics2D.contacts.Clear();
			clock = 0;
			Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			pendingLevel = -1;
			quit = false;
		}

		internal static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		/// <summary>One frame of dt seconds of real time, scaled by Time.timeScale.</summary>
		public static void Frame(float dt)
		{
			if (pendingLevel >= 0)
				Load();
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;

			foreach (MonoBehaviour mb in Live())
				if (!mb.started && mb.live)
				{
					mb.started = true;
					mb.Call("Start");
				}
			if (Time.timeScale > 0)
			{
				foreach (MonoBehaviour mb in Live())
					if (mb.live && mb.started)
						mb.Call("FixedUpdate");
				Physics2D.Step();
			}
			foreach (MonoBehaviour mb in Live())
				if (mb.live && mb.started)
					mb.Call("Update");
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.frame < Time.frameCount && clock >= r.wakeAt)
					Step(r);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.live)
						live.Add(mb);
			return live;
		}

		static void Load()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.destroyed && !go.kept && go.transform.parent == null)
					Object.Destroy(go);
			Application.loadedLevel = index;
			building = true;
			scenes[index].build();
			building = false;
			// As a scene load does, the new objects wake once all their fields are set.
			foreach (GameObject go in GameObject.all.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy)
					go.Propagate(true);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			routines.RemoveAll(r => r.owner == (object)owner);
		}

		static void Step(Routine r)
		{
			if (!r.body.MoveNext() || !routines.Contains(r))
			{
				routines.Remove(r);
				return;
			}
			r.frame = Time.frameCount;
			r.wakeAt = r.body.Current is WaitForSeconds w ? clock + w.seconds : 0;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static bool isPlaying { get { return true; } }

		public static void LoadLevel(string name)
		{
			LoadLevel(Array.FindIndex(Host.scenes, s => s.name == name));
		}

		/// <summary>Loads at the start of the next frame, as Unity 4 does.</summary>
		public static void LoadLevel(int index)
		{
			Host.LoadLevel(index);
		}

		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time;
		public static int frameCount;
		public const float fixedDeltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets these each frame: the keyboard's axis and jump, the fingers, keys and the mouse.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static float horizontal;
		public static bool jumpDown;
		public static bool mouseUp;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static float GetAxis(string axisName) { return axisName == "Horizontal" ? horizontal : 0f; }
		public static bool GetButtonDown(string buttonName) { return buttonName == "Jump" && jumpDown; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
