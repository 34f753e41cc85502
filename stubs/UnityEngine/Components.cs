// Stand-in for the Unity engine's built-in components: Camera, plain 2D physics (box colliders,
// line and point casts, trigger enter and exit, forces that change velocity with no gravity or
// motion), and Animator, SpriteRenderer and AudioSource, which record what they are asked.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return System.Array.Find(allCameras, c => c.tag == "MainCamera"); }
		}

		public static Camera[] allCameras
		{
			get { return System.Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 p = transform.position;
			p.x += (position.x / Screen.width * 2 - 1) * orthographicSize * aspect;
			p.y += (position.y / Screen.height * 2 - 1) * orthographicSize;
			return new Ray { origin = p, direction = new Vector3(0, 0, 1) };
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal Vector2 min { get { return (Vector2)transform.position + offset - size * 0.5f; } }
		internal Vector2 max { get { return (Vector2)transform.position + offset + size * 0.5f; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public void AddForce(Vector2 force)
		{
			// No mass is used: velocity changes at once by force times the fixed step, which
			// matches Unity's default Force mode only for a body of mass 1.
			velocity += force * Time.fixedDeltaTime;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			// Layer numbers here are fixed for two names, with -1 for any other name; Unity reads
			// them from the project's layer settings.
			return layerName == "Ground" ? 8 : layerName == "TapControl" ? 9 : -1;
		}
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		static BoxCollider2D[] Boxes()
		{
			return System.Array.FindAll(Object.FindObjectsOfType<BoxCollider2D>(), b => b.enabled);
		}

		/// <summary>The first collider of the mask that the segment from start to end meets.</summary>
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			// Boxes are tried in the order FindObjectsOfType gives, so this stub returns the first
			// box the segment crosses in that order, not the one nearest the start as Unity does.
			foreach (BoxCollider2D box in Boxes())
			{
				float t0 = 0, t1 = 1;
				if ((layerMask & (1 << box.gameObject.layer)) != 0
					&& Slab(start.x, end.x - start.x, box.min.x, box.max.x, ref t0, ref t1)
					&& Slab(start.y, end.y - start.y, box.min.y, box.max.y, ref t0, ref t1))
					return new RaycastHit2D { collider = box };
			}
			return new RaycastHit2D();
		}

		static bool Slab(float p, float d, float min, float max, ref float t0, ref float t1)
		{
			if (d == 0)
				return p >= min && p <= max;
			float ta = (min - p) / d, tb = (max - p) / d;
			t0 = Mathf.Max(t0, Mathf.Min(ta, tb));
			t1 = Mathf.Min(t1, Mathf.Max(ta, tb));
			return t0 <= t1;
		}

		/// <summary>With a zero direction, the collider of the mask under the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Linecast(origin, origin + direction * Mathf.Min(distance, 1e6f), layerMask);
		}

		/// <summary>Sends OnTriggerEnter2D and OnTriggerExit2D to both objects when boxes of two
		/// separate objects, one a trigger, start or stop overlapping.</summary>
		internal static void Step()
		{
			BoxCollider2D[] boxes = Boxes();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && Root(a) != Root(b)
						&& a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
						now.Add((a, b));
				}
			foreach ((BoxCollider2D a, BoxCollider2D b) in now)
				if (!contacts.Contains((a, b)) && !contacts.Contains((b, a)))
					Send("OnTriggerEnter2D", a, b);
			foreach ((BoxCollider2D a, BoxCollider2D b) in contacts)
				if (!now.Contains((a, b)) && !now.Contains((b, a)))
					Send("OnTriggerExit2D", a, b);
			contacts.Clear();
			contacts.UnionWith(now);
		}

		static Transform Root(Component c)
		{
			Transform t = c.transform;
			while (t.parent != null)
				t = t.parent;
			return t;
		}

		static void Send(string message, BoxCollider2D a, BoxCollider2D b)
		{
			foreach ((BoxCollider2D self, BoxCollider2D other) in new[] { (a, b), (b, a) })
				if (self.gameObject.activeInHierarchy)
					foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
						mb.Call(message, other);
		}
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly List<string> triggers = new List<string>();

		public void SetFloat(string parameter, float value) { parameters[parameter] = value; }
		public void SetBool(string parameter, bool value) { parameters[parameter] = value; }
		public void SetTrigger(string trigger) { triggers.Add(trigger); }
	}

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public int plays;
		bool playing;
		float startTime;

		/// <summary>Until its clip's length has passed, or until Stop when it loops.</summary>
		public bool isPlaying
		{
			get { return playing && (loop || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
			plays++;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
