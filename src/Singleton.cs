using UnityEngine;

/// <summary>
/// One live T for the whole game: found in the scene, or else created on its own object that is
/// kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
			}
			if (instance == null) {
				GameObject obj = new GameObject (typeof(T).Name);
				instance = obj.AddComponent<T> ();
				DontDestroyOnLoad (obj);
			}
			return instance;
		}
	}
}
