/*
 * Drops an obstacle from above the screen at a random horizontal position, again every few seconds
 * after delayTime, until the level is won or lost.
 */
using UnityEngine;
using System.Collections;

public class KnifeObstacle : MonoBehaviour {

	public float delayTime;

	// 채인지 간격
	private float nextUpdateTime;
	public float updateTimeMin = 3.0f;
	public float updateTimeMax = 5.0f;
	
	// Use this for initialization
	void Start () {
	
	}

	void OnEnable() {

		Vector3 pos = this.transform.localPosition;
		
		// Two units above the top edge keeps it out of view until the first drop starts.
		pos.y = Game.screenTop + 2.0f;
		
		this.transform.localPosition = pos;
		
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
			pos.y = Game.screenTop + 2.0f;
			
			this.transform.localPosition = pos;
			
			StartCoroutine(StartMoveObstacle());
			
			// By default the next drop comes 3 to 5 seconds later.
			nextUpdateTime = Random.Range(updateTimeMin, updateTimeMax);
			
			yield return new WaitForSeconds(nextUpdateTime);
		}
	}

	IEnumerator StartMoveObstacle() {
		
		Vector3 pos = this.transform.localPosition;
		
		SoundManager.PlaySound (2);
		
		// The fall runs from two units above the top to two below the bottom, screenTop*2 + 4
		// units on symmetric bounds. At 0.8 of that per second each drop lasts about 1.25 s on any
		// screen: top 5 gives 14 units at 11.2 per second.
		float gap = (Game.screenTop * 2) + 4;
		
		while(this.transform.localPosition.y >= Game.screenBottom - 2.0f) {
			
			pos = this.transform.localPosition;
			
			pos.y -= Time.deltaTime * gap  * 0.8f;
			
			this.transform.localPosition = pos;
			
			yield return null;
		}
		
		yield return null;
	}
}
