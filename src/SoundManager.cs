using UnityEngine;

/// <summary>
/// Plays the music and the effects; one instance, kept across scene loads. Music: 0 title,
/// 1 stage. Effects: 0 click, 1 jump, 2 knife and star, 3 saw loop, 4 death.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioClip[] musicClips;
	public AudioClip[] soundClips;

	private static SoundManager instance;
	private AudioSource music;
	private AudioSource[] sounds;

	void Awake() {
		// The Start scene makes a new one each time it loads; the first one stays.
		if (instance != null && instance != this) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		music = gameObject.AddComponent<AudioSource> ();
		sounds = new AudioSource[soundClips.Length];
		for (int i = 0; i < soundClips.Length; i++) {
			sounds [i] = gameObject.AddComponent<AudioSource> ();
			sounds [i].clip = soundClips [i];
		}
	}

	public static SoundManager Instance() {
		return instance;
	}

	public static void PlayMusic(int index, bool loop) {
		if (instance == null)
			return;
		instance.music.clip = instance.musicClips [index];
		instance.music.loop = loop;
		instance.music.Play ();
	}

	public static void StopAllMusic() {
		if (instance != null) {
			instance.music.Stop ();
		}
	}

	public static void PlaySound(int index) {
		if (instance != null) {
			instance.PlaySoundInternal (index);
		}
	}

	public static void StopSound(int index) {
		if (instance != null) {
			instance.sounds [index].Stop ();
		}
	}

	/// <summary>
	/// An effect that is still playing goes on rather than starting again, since the saw asks for
	/// its loop every frame.
	/// </summary>
	public void PlaySoundInternal(int index) {
		if (!sounds [index].isPlaying) {
			sounds [index].Play ();
		}
	}

	public void StopAllSounds() {
		foreach (AudioSource source in sounds) {
			source.Stop ();
		}
	}

	public void Mute(bool isMusic, bool muted) {
		if (isMusic) {
			music.mute = muted;
		}
		else {
			foreach (AudioSource source in sounds) {
				source.mute = muted;
			}
		}
	}
}
