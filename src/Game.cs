/*
 * Holds the static state that every scene reads and writes, and persists the level, the best score
 * and the sound, music and ad-removal flags in PlayerPrefs as ints, with booleans stored as 1 or
 * 0.
 */
using UnityEngine;

/// <summary>
/// The game's state across scenes, and the settings kept in PlayerPrefs.
/// </summary>
public static class Game {

	public enum Status {
		ready,
		play,
		pause,
		game_win,
		game_over,
	}

	public enum TutorialMode {
		none,
		step1,
		step2,
		step3,
		step4,
		step5,
	}

	public const float SurviveTime = 30.0f;

	public static Status status = Status.ready;
	public static TutorialMode tutorial_mode = TutorialMode.none;

	public static int curLevel = 1;
	public static int bestScore = 0;
	public static float playTime;

	public static float screenLeft;
	public static float screenRight;
	public static float screenTop;
	public static float screenBottom;

	public static bool onSound = true;
	public static bool onMusic = true;
	public static bool isRemoveAds = false;

	/// <summary>
	/// Absent keys give level 1, best 0, sound and music on, and ads not removed.
	/// </summary>
	public static void LoadSetting() {
		curLevel = PlayerPrefs.GetInt ("curLevel", 1);
		bestScore = PlayerPrefs.GetInt ("bestScore", 0);
		onSound = PlayerPrefs.GetInt ("onSound", 1) == 1;
		onMusic = PlayerPrefs.GetInt ("onMusic", 1) == 1;
		isRemoveAds = PlayerPrefs.GetInt ("isRemoveAds", 0) == 1;
	}

	public static void SaveSetting() {
		PlayerPrefs.SetInt ("curLevel", curLevel);
		PlayerPrefs.SetInt ("bestScore", bestScore);
		PlayerPrefs.SetInt ("onSound", onSound ? 1 : 0);
		PlayerPrefs.SetInt ("onMusic", onMusic ? 1 : 0);
		PlayerPrefs.SetInt ("isRemoveAds", isRemoveAds ? 1 : 0);
	}

	/// <summary>
	/// Saves only on a strictly higher level; an equal level changes nothing.
	/// </summary>
	public static void UpdateBestScore(int level) {
		if (level > bestScore) {
			bestScore = level;
			SaveSetting ();
		}
	}

	/// <summary>
	/// The flag is kept and saved even before a SoundManager exists; muting sound affects only the
	/// effect sources, not the music.
	/// </summary>
	public static void MuteSound(bool muted) {
		onSound = !muted;
		if (SoundManager.Instance () != null) {
			SoundManager.Instance ().Mute (false, muted);
		}
		SaveSetting ();
	}

	public static void MuteMusic(bool muted) {
		onMusic = !muted;
		if (SoundManager.Instance () != null) {
			SoundManager.Instance ().Mute (true, muted);
		}
		SaveSetting ();
	}
}
