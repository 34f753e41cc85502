// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): only the members the game's scripts call, with the life cycle that
// Host runs frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destroys at once and takes only a GameObject, so passing any other object throws on the
		/// cast. Unity also destroys components and delays the destruction until the end of the
		/// current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = (GameObject)obj;
			if (go.activeInHierarchy)
				go.Propagate(false);
			go.Kill();
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			((GameObject)obj).kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in FindObjectsOfType<Component>())
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		/// <summary>The components of type T on active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.all)
				if (go.activeInHierarchy)
					found.AddRange(go.GetComponents<T>());
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy)
				Propagate(value);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			// Added at run time (not by a scene being built), a script wakes at once.
			if (c is MonoBehaviour mb && activeInHierarchy && !Host.building)
				mb.Activate(true);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			T[] found = GetComponents<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
		}

		internal void Propagate(bool on)
		{
			if (Host.building)
				return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !destroyed)
					mb.Activate(on);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf)
					child.gameObject.Propagate(on);
		}

		internal void Kill()
		{
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Kill();
			foreach (Component c in components)
			{
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					mb.Call("OnDestroy");
				c.destroyed = true;
			}
			destroyed = true;
			all.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (mParent != null)
					mParent.children.Remove(this);
				mParent = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		// Plain 2D placement: a child sits at its parent's position plus its local position.
		public Vector3 position
		{
			// A parent's scale and rotation are not applied here, unlike Unity, where parents
			// scale and turn a child's world position.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// Matches direct children by exact name only, unlike Unity, which also takes a
		/// slash-separated path to a deeper child.
		/// </summary>
		public Transform Find(string childName)
		{
			return children.Find(c => c.name == childName);
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				mEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
					mb.Activate(value, false);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Sends a message such as Update to this script, if it has that method.</summary>
		internal void Call(string message, params object[] args)
		{
			if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
				messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
		}

		/// <summary>Awake once, then OnEnable or OnDisable as the script goes live or not; its
		/// coroutines stop when its object is deactivated.</summary>
		internal void Activate(bool on, bool objectChanged = true)
		{
			if (on && !awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (destroyed)
				return;
			if (on && enabled && !live)
			{
				live = true;
				Call("OnEnable");
			}
			else if (!on && live)
			{
				live = false;
				Call("OnDisable");
			}
			if (!on && objectChanged)
				Host.StopCoroutines(this);
		}

		/// <summary>
		/// Returns nothing, unlike Unity, which returns a Coroutine handle.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Host.StartCoroutine(this, routine);
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class ExecuteInEditMode : Attribute { }

	public class HideInInspector : Attribute { }
}
