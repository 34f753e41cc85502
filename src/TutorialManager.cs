/*
 * Runs a scripted tutorial through Game.tutorial_mode, one coroutine per step, each waiting for
 * its condition and then starting the next. Step 1 needs both left and right input, step 2 a jump,
 * step 3 a release of the primary button, and step 4 a timed survival round that restarts on game
 * over and leads to step 5 with the finish button. Update runs the countdown only in step 4 while
 * playing. It shares Game's static status, timer and screen bounds with the input, obstacle and
 * player scripts.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour 
{
	/// <summary>
	/// Indices 0 to 3 are used, one panel per step, so at least four entries are needed.
	/// </summary>
	public GameObject[] tutorialObjects;
	public GameObject titleObject;
	public GameObject levelObject;
	
	public UnityEngine.UI.Text remainText;
	public UnityEngine.UI.Button skipButton;
	public UnityEngine.UI.Button finishButton;
	
	public UnityEngine.UI.Toggle soundToggleButton;
	public UnityEngine.UI.Toggle musicToggleButton;
	
	private bool isCheckedLeft = false;
	private bool isCheckedRight = false;
	private bool isCheckedJump = false;
	
	public Animator flashAnim;

	// Use this for initialization
	void Start () 
	{		
		Game.tutorial_mode = Game.TutorialMode.step1;
		Game.status = Game.Status.ready;
		
		HideAllObjects();
		
		remainText.gameObject.SetActive(false);
		skipButton.gameObject.SetActive(true);
		finishButton.gameObject.SetActive(false);
		
		tutorialObjects[0].gameObject.SetActive(true);
		
		isCheckedJump = isCheckedRight = isCheckedLeft = false;
		
		// A toggle that is on means muted, so each toggle is the inverse of its Game setting.
		soundToggleButton.isOn		= !Game.onSound;
		musicToggleButton.isOn		= !Game.onMusic;
	
		SoundManager.StopAllMusic();
		SoundManager.PlayMusic(1, true);
		
		Game.MuteMusic(musicToggleButton.isOn);
		Game.MuteSound(soundToggleButton.isOn);

		StartCoroutine(TutorialStep1());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( Game.tutorial_mode != Game.TutorialMode.step4 ) return;
		if( Game.status == Game.Status.play )
		{
			Game.playTime -= Time.deltaTime;
			// The flash animation runs only during the last 10 seconds.
			if (Game.playTime <= 10 && Game.playTime >= 0 )
			{
				flashAnim.enabled = true;
			}
			else
			{
				remainText.color = Color.white;
				flashAnim.enabled = false;
			}
			
			if (Game.playTime <= 0)
			{
				Game.playTime = 0;
			}
			// Clamping first keeps the text from going negative; "{0:#0}" rounds to whole seconds,
			// so 9.6 shows as "10 s".
			remainText.text = string.Format("{0:#0}", Game.playTime) + " s";
			
			if( Game.playTime <= 0 )
			{
				// TutorialStep4 picks this status up on its next frame.
				Game.status = Game.Status.game_win;
			}	
		}
	}
	
	void HideAllObjects()
	{
		foreach(GameObject obj in tutorialObjects )
		{
			obj.SetActive(false);
		}
	}
	
	IEnumerator TutorialStep1()
	{
		while (Game.tutorial_mode == Game.TutorialMode.step1)
		{
			float axis = TouchManager.GetAxis("Horizontal");
			// The 0.1 threshold ignores small analogue values; each direction is counted once and
			// followed by a one-second pause.
			if ( axis > 0.1f && !isCheckedRight )
			{
				isCheckedRight = true;
				yield return new WaitForSeconds(1.0f);
			}
			
			if ( axis < -0.1f && !isCheckedLeft )
			{
				isCheckedLeft = true;
				yield return new WaitForSeconds(1.0f);
			}
			
			if (isCheckedLeft && isCheckedRight)
			{
				Game.tutorial_mode = Game.TutorialMode.step2;
				// Changing the mode ends this loop at its next check, so only the new coroutine
				// keeps running.
				StartCoroutine(TutorialStep2());
			}
			
			yield return null;
		}
	}
	
	IEnumerator TutorialStep2()
	{
		tutorialObjects[0].gameObject.SetActive(false);
		tutorialObjects[1].gameObject.SetActive(true);
		
		isCheckedRight = isCheckedLeft = isCheckedJump = false;
		
		while (Game.tutorial_mode == Game.TutorialMode.step2)
		{
			bool isJumped = TouchManager.GetJump();
			
			if (isJumped && !isCheckedJump)
			{
				isCheckedJump = true;
				// Two seconds pass after the jump before step 3 begins.
				yield return new WaitForSeconds(2.0f);
				Game.tutorial_mode = Game.TutorialMode.step3;
				StartCoroutine(TutorialStep3());
			}
			
			yield return null;
		}
		yield return null;
	}
	
	IEnumerator TutorialStep3()
	{
		tutorialObjects[1].gameObject.SetActive(false);
		tutorialObjects[2].gameObject.SetActive(true);
		
		isCheckedRight = isCheckedLeft = isCheckedJump = false;
		
		while (Game.tutorial_mode == Game.TutorialMode.step3)
		{
			// Unity also reports touches as this button by default, so a tap release advances the
			// step too.
			if (Input.GetMouseButtonUp(0))
			{
				Game.tutorial_mode = Game.TutorialMode.step4;
				StartCoroutine(TutorialStep4());
			}
			yield return null;
		}
		yield return null;
	}

	IEnumerator TutorialStep4()
	{
		remainText.gameObject.SetActive(true);
		titleObject.SetActive(false);
		tutorialObjects[2].gameObject.SetActive(false);
		
		// The bounds are set before the round starts, so obstacles that read Game's screen edges
		// use this screen's size.
		CalculateScreenSize();
		
		while (Game.tutorial_mode == Game.TutorialMode.step4)
		{
			if (Game.status == Game.Status.ready)
			{
				Game.playTime = Game.SurviveTime;
				levelObject.SetActive(true);
				Game.status = Game.Status.play;
			}else if (Game.status == Game.Status.game_over)
			{
				Game.playTime = Game.SurviveTime;
				flashAnim.enabled = false;
				levelObject.SetActive(false);
				// After a second the player is revived and the status returns to ready, which
				// restarts the round with the full time on the next frame.
				yield return new WaitForSeconds(1.0f);
				PlayerControl.instance.anim.SetTrigger("Revive");
				Game.status = Game.Status.ready;
			}else if (Game.status == Game.Status.game_win)
			{
				Game.status = Game.Status.ready;
				// Changing the mode ends the loop after this pass, once the finish panel is shown.
				Game.tutorial_mode = Game.TutorialMode.step5;
				
				yield return new WaitForSeconds(1.0f);
				
				tutorialObjects[3].gameObject.SetActive(true);
				remainText.gameObject.SetActive(false);
				
				skipButton.gameObject.SetActive(false);
				finishButton.gameObject.SetActive(true);
				
				levelObject.SetActive(false);
			}
			yield return null;
		}
		yield return null;
	}
	
	void CalculateScreenSize()
	{
		ScreenManager.Instance.Update2DCameras(ScreenManager.Instance.DefaultWidth, ScreenManager.Instance.DefaultHeight, Screen.width, Screen.height);
		// orthographicSize is read after Update2DCameras so the bounds follow the adjusted camera;
		// size 5 at 1920x1080 gives a half-width of 8.89.
		var height = Camera.main.orthographicSize;
        var width = height * ((float)Screen.width / Screen.height);
        Game.screenLeft = -width;
        Game.screenRight = width;
        Game.screenTop = height;
        Game.screenBottom = -height;
        Debug.Log(width + "," + height);
	}
	
	public void OnFinish()
	{
		// Leaving the tutorial ends its steps, so no step check lets input through in a stage.
		Game.tutorial_mode = Game.TutorialMode.none;
		Application.LoadLevel("Start");
	}
	
	public void MuteSound()
	{
		// The click sound plays only if sound was on before this toggle takes effect.
		if( Game.onSound ) SoundManager.Instance().PlaySoundInternal (0);
		Game.MuteSound( soundToggleButton.isOn );
	}
	
	public void MuteMusic()
	{
		if( Game.onSound ) SoundManager.Instance().PlaySoundInternal (0);
		Game.MuteMusic(musicToggleButton.isOn);
	}
}
