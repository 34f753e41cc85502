/*
 * Runs one play scene. Start hides the HUD and panels, sets the shared Game screen bounds and
 * deactivates every level object. After one second, StartLevel resets the countdown, switches
 * Game.status to play and activates the level for Game.curLevel. Update counts Game.playTime down
 * only during play: surviving to zero calls GameWin below level 10 and GameComplete otherwise,
 * while FireGameOver, called from PlayerControl, ends the run early. The button handlers reload
 * scenes with an adjusted Game.curLevel saved through Game.SaveSetting, and pausing stops
 * Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake so PlayerControl can reach this scene's manager; nothing here clears it.
	/// </summary>
	public static GamePlayManager instance;
	public Toggle soundToggleButton;
	public Toggle musicToggleButton;
	public Text curLevelText;
	public Text remainTime;

	public GameObject touchController;
	public GameObject WinPanel;
	public GameObject GameOverPanel;
	public GameObject GamePausePanel;
	public Text passLevelText;
	public Text bestpassText;
	public Text gameOverLevelText;
	public Text gameOverBestLevelText;
	public Text gameOverTitile;
	public Button shareButton;
	public Button pauseButton;
	
	/// <summary>
	/// Stops GameOver running twice at once: it is set before the 1.5 second wait and reset after
	/// the panel is shown.
	/// </summary>
	private bool isGameOver;

	/// <summary>
	/// Indexed by level number minus one, so levels[0] is level 1; StartLevel needs an entry for
	/// every level that can be reached.
	/// </summary>
	public GameObject[] levels;
	
	public Animator flashAnim;

	void Awake() {
		instance = this;
		// The animator on the remaining-time text is the flash for the last ten seconds; it stays
		// off until Update enables it.
		flashAnim = remainTime.gameObject.GetComponent<Animator>();
		flashAnim.enabled = false;
	}

	// Use this for initialization
	void Start () {
		Game.status = Game.Status.ready;

		curLevelText.gameObject.SetActive (false);
		remainTime.gameObject.SetActive (false);

		touchController.SetActive (false);
		WinPanel.gameObject.SetActive(false);

		CalculateScreenSize();

		InitLevels();

		StartCoroutine(StartLevel());

		Singleton<AdManager>.Instance.HideBannerAds();

		// A toggle that is on means that channel is muted, hence the negation; the Mute calls
		// below pass isOn straight through.
		soundToggleButton.isOn = !Game.onSound;
		musicToggleButton.isOn = !Game.onMusic;

		SoundManager.StopAllMusic();
		if (SoundManager.Instance () != null) {
			SoundManager.Instance ().StopAllSounds ();
		}
		// Track 1 starts first and Game.MuteMusic then applies the saved preference to it.
		SoundManager.PlayMusic (1, true);
		Game.MuteMusic (musicToggleButton.isOn);
		Game.MuteSound (soundToggleButton.isOn);
	}

	void InitLevels() {
		foreach(GameObject level in levels) {
			level.SetActive(false);
		}
	}

	void LoadLevel(int level) {
		levels [level].SetActive (true);
	}

	void CalculateScreenSize() {
		// 디바이스에 맞게 정규화
		ScreenManager.Instance.Update2DCameras(ScreenManager.Instance.DefaultWidth, ScreenManager.Instance.DefaultHeight, Screen.width, Screen.height);

		// Orthographic size is the half-height in world units, and the aspect ratio gives the
		// half-width: size 5 on a 1920x1080 screen gives 5 * 1.777 ≈ 8.89, so the bounds are ±8.89
		// by ±5.
		float height = Camera.main.orthographicSize;
		float width = height * ((float)Screen.width / Screen.height);
		
		Game.screenLeft = -width;
		Game.screenRight = width;
		
		Game.screenTop = height;
		Game.screenBottom = -height;

		Debug.Log (width.ToString () + "," + height.ToString ());
	}

	// Update is called once per frame
	void Update () {
		// Counting only during play freezes the clock during the start delay, pause and end
		// states.
		if (Game.status == Game.Status.play) {
			Game.playTime -= Time.deltaTime;
			// The flash runs while 10 or fewer seconds remain and stops at zero.
			if(Game.playTime <= 10 && Game.playTime >= 0 ) {
				flashAnim.enabled = true;
			}
			else {
				flashAnim.enabled = false;
			}

			// Clamped so the text never shows a negative time.
			if(Game.playTime <= 0) {
				Game.playTime = 0;
			}

			// "{0:#0}" rounds to whole seconds, so 9.6 shows "10 s"; StartLevel pads with "{0:00}"
			// instead.
			remainTime.text = string.Format("{0:#0}", Game.playTime) + " s";

			// GameWin and GameComplete both change status synchronously before their first yield,
			// so this branch is not entered again and each starts once.
			if(Game.playTime <= 0) {
				// Reaching zero on levels 1–9 shows the win panel; level 10 or higher finishes the
				// game.
				if(Game.curLevel < 10) {
					StartCoroutine(GameWin());
				}
				else {
					StartCoroutine(GameComplete());
				}
			}
		}
	}

	IEnumerator StartLevel() {

		// Status stays ready during this second, so Update does not count down.
		yield return new WaitForSeconds(1.0f);

		Game.playTime = Game.SurviveTime;

		Game.status = Game.Status.play;

		remainTime.gameObject.SetActive (true);
		curLevelText.gameObject.SetActive (true);
		touchController.SetActive (true);

		remainTime.text = string.Format("{0:00}", Game.playTime) + " s";
		curLevelText.text = Game.curLevel.ToString() + " LEVEL";

		// Game.curLevel is 1-based, so level 3 activates levels[2].
		LoadLevel(Game.curLevel - 1);
	}

	public void FireGameOver() {
		StartCoroutine (GameOver ());
	}

	public void CompleteAllLevels() {
		StartCoroutine (GameComplete ());
	}

	#region Internal Logic

	IEnumerator GameWin() {

		Singleton<AdManager>.Instance.ShowBannerAds();
		Game.status = Game.Status.game_win;
		WinPanel.gameObject.SetActive (true);

		// The finished level goes to Game.UpdateBestScore before bestScore is read into the text
		// below.
		Game.UpdateBestScore (Game.curLevel);
		
		passLevelText.text = Game.curLevel + " Level Passed !!!";
		bestpassText.text = "Your Best : " + Game.bestScore.ToString();

		yield return null;
	}

	IEnumerator GameOver() {
		// A second call during the 1.5 second wait returns at once, so ads, sound and the score
		// post happen once.
		if (isGameOver)
			yield break;

		Singleton<AdManager>.Instance.ShowBannerAds();
		Singleton<AdManager>.Instance.ShowFullScreenAds ();

		isGameOver = true;

		Game.status = Game.Status.game_over;

		Game.UpdateBestScore (Game.curLevel);
		SoundManager.PlaySound (4);

		if (Singleton<FacebookManager>.Instance.IsLoggedIn ()) {
			shareButton.gameObject.SetActive (true);
			Singleton<FacebookManager>.Instance.PostScore (Game.bestScore);
		}

		// Status is already game_over during this wait, so PlayerControl shows its blood sprite
		// before the panel appears.
		yield return new WaitForSeconds (1.5f);

		GameOverPanel.gameObject.SetActive (true);

		gameOverTitile.text = "GAME OVER";
		gameOverBestLevelText.text = "YOUR BEST: " + Game.bestScore.ToString ();
		gameOverLevelText.text = "Levels: " + Game.curLevel.ToString ();

		isGameOver = false;

		yield return null;
	}

	IEnumerator GameComplete() {
		Singleton<AdManager>.Instance.ShowBannerAds();
		// Sharing game_over with a loss stops the obstacle loops and player input the same way;
		// only the panel text differs.
		Game.status = Game.Status.game_over;

		Game.UpdateBestScore (Game.curLevel);

		GameOverPanel.gameObject.SetActive (true);

		gameOverTitile.text = "CONGRATURATIONS";
		gameOverBestLevelText.text = "BEST LEVEL " + Game.bestScore.ToString();
		gameOverLevelText.text = "YOUR LEVEL : " + Game.curLevel.ToString();

		yield return null;
	}

	public void NextLevel() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		// The level is incremented and saved before reloading, and the reloaded scene's Start
		// reads Game.curLevel to pick the level object.
		Game.curLevel ++;
		Game.SaveSetting ();

		Singleton<AdManager>.Instance.HideBannerAds ();
		
		Application.LoadLevel (Application.loadedLevel);
	}

	public void QuitGame() {
		// Time.timeScale persists across scene loads, so it is restored in case this is pressed
		// from the pause panel, where it is 0.
		Time.timeScale = 1.0f;

		Singleton<AdManager>.Instance.HideBannerAds();

		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Game.curLevel = 1;
		Game.SaveSetting ();

		Singleton<AdManager>.Instance.HideBannerAds ();

		Application.LoadLevel ("Start");
	}

	public void ReplayGame() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		// Replay returns to a checkpoint: a loss on levels 1–5 restarts level 1, a higher one
		// restarts level 6, so a loss on level 8 replays level 6.
		if(Game.curLevel <= 5) {
			Game.curLevel = 1;
		}
		else {
			Game.curLevel = 6;
		}

		Game.SaveSetting ();

		Singleton<AdManager>.Instance.HideBannerAds ();

		Application.LoadLevel (Application.loadedLevel);
	}

	public void ShareGame() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}
		Singleton<FacebookManager>.Instance.FBShare ();
	}

	public void MuteSound() {
		// The click follows the old setting, because the toggle's new state is applied only after
		// it.
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}
		Game.MuteSound (soundToggleButton.isOn);
	}

	public void MuteMusic() {
		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}
		Game.MuteMusic (musicToggleButton.isOn);
	}

	public void OnPause() {

		// The banner is shown even when the status check below refuses the pause.
		Singleton<AdManager>.Instance.ShowBannerAds();

		// A pause during the start delay or after the level ends is ignored.
		if (Game.status != Game.Status.play)
			return;

		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		Game.status = Game.Status.pause;
		pauseButton.gameObject.SetActive (false);
		GamePausePanel.gameObject.SetActive (true);
		
		// With time scale 0, Time.deltaTime is 0 and WaitForSeconds waits in scaled time, so the
		// countdown and time-based movement stop.
		Time.timeScale = 0;
	}

	public void OnResume() {
		Singleton<AdManager>.Instance.HideBannerAds ();

		if (Game.onSound) {
			SoundManager.Instance ().PlaySoundInternal (0);
		}

		// Sets play status and time scale 1 together, undoing both parts of OnPause.
		Game.status = Game.Status.play;
		GamePausePanel.gameObject.SetActive (false);
		pauseButton.gameObject.SetActive (true);

		Time.timeScale = 1;
	}

	#endregion
}
