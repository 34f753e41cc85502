/*
 * Makes spikes rise from the bottom edge at random positions. Each cycle moves this object to a
 * new x, shows the alarm for one second and, half a second in, raises the obstacle child, holds it
 * and hides it. Cycles repeat every updateTimeMin to updateTimeMax seconds after delayTime, until
 * the level is won or lost.
 */
using UnityEngine;
using System.Collections;

public class NailObstacle : MonoBehaviour {

	public GameObject alarmObject;
	public GameObject obstacleObject;
	public float delayTime;

	// 채인지 간격
	private float nextUpdateTime;
	public float updateTimeMin = 3.0f;
	public float updateTimeMax = 5.0f;

	// Use this for initialization
	void Start () {
	}

	void OnEnable() {
		// Both children start hidden each time this is enabled, so a reloaded level shows no
		// leftover alarm or spike.
		alarmObject.SetActive (false);
		obstacleObject.SetActive (false);

		StartCoroutine(StartPlay());
	}

	
	// Update is called once per frame
	void Update () {
	
	}


	IEnumerator StartPlay() {
		yield return new WaitForSeconds(delayTime);
		while(Game.status != Game.Status.game_win && Game.status != Game.Status.game_over) {
			yield return null;
			
			Vector3 pos = this.transform.localPosition;
			
			pos.x = Random.Range(Game.screenLeft + 0.5f, Game.screenRight - 0.5f);
			// The parent sits on the bottom edge; the child's local offsets below are measured
			// from there.
			pos.y = Game.screenBottom;
			
			this.transform.localPosition = pos;
			
			StartCoroutine(ShowAlarm());
			
			StartCoroutine(StartMoveObstacle());
			
			nextUpdateTime = Random.Range(updateTimeMin, updateTimeMax);
			
			yield return new WaitForSeconds(nextUpdateTime);
		}
	}

	IEnumerator ShowAlarm() {
		alarmObject.SetActive (true);

		yield return new WaitForSeconds(1.0f);

		alarmObject.SetActive (false);
	}
	
	IEnumerator StartMoveObstacle() {

		Vector3 pos = obstacleObject.transform.localPosition;

		pos.x = 0;
		// The spike starts at local y -0.6 and rises 2.5 units per second until it passes 0.77,
		// which is about 1.37 units in 0.55 s, then stays up for 1 s.
		pos.y = -0.6f;

		// This half second shows the alarm alone before the spike appears.
		yield return new WaitForSeconds(0.5f);

		obstacleObject.transform.localPosition = pos;

		obstacleObject.SetActive (true);

		while (obstacleObject.transform.localPosition.y <= 0.77f) {

			pos = obstacleObject.transform.localPosition;

			pos.y += Time.deltaTime * 2.5f;

			obstacleObject.transform.localPosition = pos;

			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);

		obstacleObject.SetActive (false);
	}
}
