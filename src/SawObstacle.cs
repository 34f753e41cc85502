/*
 * Moves a saw around the screen border. After delayTime it is placed on its chosen edge at
 * relationPos of that edge's half-length. Reposition then advances it along the current edge and,
 * at a corner, snaps it onto the next edge. curPos records which edge it is on, and the loop stops
 * when the level is won or lost. Update keeps sound 3 playing only while sound is on and status is
 * play.
 */
using UnityEngine;
using System.Collections;

public class SawObstacle : MonoBehaviour {

	public enum StartPos {
		left,
		top,
		right,
		bottom
	};
	
	public GameObject sawObject;
	public float delayTime;
	public StartPos startPos = StartPos.top;
	/// <summary>
	/// Fraction of the edge's half-length; on the top edge, 0.5 with screenRight 8 gives x = 4.
	/// </summary>
	public float relationPos;
	/// <summary>
	/// With 1 the saw moves up the left edge, right along the top, down the right and left along
	/// the bottom, which is clockwise; -1 reverses it.
	/// </summary>
	public int direction = 1;
	/// <summary>
	/// Units per second per step, but a step runs only every second frame, so actual travel is
	/// about half of this.
	/// </summary>
	public float speed = 0.1f;

	private StartPos curPos = StartPos.top;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnEnable() {
		sawObject.SetActive (true);
		
		StartCoroutine (StartPlay ());
	}
	
	// Update is called once per frame
	void Update () {
		// Requested while playing and stopped otherwise, so pausing or ending the level silences
		// it.
		if (Game.onSound && Game.status == Game.Status.play) {
			SoundManager.PlaySound(3);
		}
		else {
			SoundManager.StopSound(3);
		}
	}
	
	IEnumerator StartPlay() {	
		yield return new WaitForSeconds(delayTime);
		
		SetStartPosition();
		
		while(Game.status != Game.Status.game_win && Game.status != Game.Status.game_over) {
			
			// The yields on both sides of Reposition make it run every other frame, while each
			// step still uses only one frame's deltaTime.
			yield return null;
			
			Reposition();
			
			yield return null;
		}
	}
	
	public void SetStartPosition() {
		Vector3 pos = this.gameObject.transform.localPosition;
		
		if(startPos == StartPos.left) {
			pos.x = Game.screenLeft;
			pos.y = relationPos * Game.screenTop;
		}
		else if(startPos == StartPos.top) {
			pos.y = Game.screenTop;
			pos.x = relationPos * Game.screenRight;
		}
		else if(startPos == StartPos.right) {
			pos.x = Game.screenRight;
			pos.y = relationPos * Game.screenTop;
		}
		else if(startPos == StartPos.bottom) {
			pos.y = Game.screenBottom;
			pos.x = relationPos * Game.screenRight;
		}

		// curPos starts on the chosen edge, which Reposition reads to pick the axis.
		curPos = startPos;

		this.transform.localPosition = pos;
	}
	
	public void Reposition() {
		
		Vector3 pos = this.transform.localPosition;
		
		if(curPos == StartPos.left) {
			
			// 위쪽으로 이동 시
			if(pos.y + (direction * speed * Time.deltaTime) >= Game.screenTop) {
				curPos = StartPos.top;
				pos.y = Game.screenTop;
			}
			// 아래쪽으로 이동 시
			else if(pos.y + (direction * speed * Time.deltaTime) <= Game.screenBottom) {
				curPos = StartPos.bottom;
				pos.y = Game.screenBottom;
			}
			else {
				pos.y = pos.y + (direction * speed * Time.deltaTime);
			}
			
		}
		else if(curPos == StartPos.right) {
			
			// The right edge subtracts, so the same direction keeps the saw circling the same way.
			if(pos.y - (direction * speed * Time.deltaTime) >= Game.screenTop) {
				curPos = StartPos.top;
				pos.y = Game.screenTop;
			}
			else if(pos.y - (direction * speed * Time.deltaTime) <= Game.screenBottom) {
				curPos = StartPos.bottom;
				pos.y = Game.screenBottom;
			}
			else {
				pos.y = pos.y - (direction * speed * Time.deltaTime);
			}
		}
		else if(curPos == StartPos.top) {
			
			if(pos.x + (direction * speed * Time.deltaTime) >= Game.screenRight) {
				curPos = StartPos.right;
				pos.x = Game.screenRight;
			}
			else if(pos.x + (direction * speed * Time.deltaTime) <= Game.screenLeft) {
				curPos = StartPos.left;
				pos.x = Game.screenLeft;
			}
			else {
				pos.x = pos.x + (direction * speed * Time.deltaTime);
			}
		}
		else if(curPos == StartPos.bottom) {
			
			// The bottom edge also subtracts, mirroring the top so the loop closes.
			if(pos.x - (direction * speed * Time.deltaTime) >= Game.screenRight) {
				curPos = StartPos.right;
				pos.x = Game.screenRight;
			}
			else if(pos.x - (direction * speed * Time.deltaTime) <= Game.screenLeft) {
				curPos = StartPos.left;
				pos.x = Game.screenLeft;
			}
			else {
				pos.x = pos.x - (direction * speed * Time.deltaTime);
			}
		}
		
		this.transform.localPosition = pos;
	}
}
