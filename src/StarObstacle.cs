/*
 * Sends an obstacle across the screen on a timer at random heights. OnEnable parks it just
 * off-screen on the side set by direction and starts StartPlay. After delayTime, StartPlay
 * repeatedly picks a height, resets x off-screen, starts a StartMoveObstacle sweep and waits a
 * random interval, until the game is won or lost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarObstacle : MonoBehaviour {
    /// <summary>
    /// Seconds to wait after enabling before the first pass.
    /// </summary>
    public float delayTime;
    private float nextUpdateTime;
    public float updateTimeMin = 3.0f;
    public float updateTimeMax = 5.0f;
    /// <summary>
    /// Zero or positive sweeps left to right from screenLeft - 2; negative sweeps right to left
    /// from screenRight + 2.
    /// </summary>
    public int direction = 1;
	
	// Use this for initialization
	void Start () {
	}
	
    void OnEnable()
    {
        Vector3 p = this.transform.localPosition;
        if (direction >= 0)
        {
            p.x = Game.screenLeft - 2;
            this.transform.localPosition = p;
        }
        else
        {
            p.x = Game.screenRight + 2;
            this.transform.localPosition = p;
        }
        StartCoroutine(StartPlay());
    }
	
	// Update is called once per frame
	void Update () {
	}
	
    IEnumerator StartPlay()
    {
        yield return new WaitForSeconds(delayTime);

        // Status is checked only after each wait, so a pass already under way finishes after a win
        // or loss.
        while (Game.status != Game.Status.game_win && Game.status != Game.Status.game_over)
        {
            yield return null;
            Vector3 pos = this.transform.localPosition;
            // The 0.5 margin keeps the obstacle inside the top and bottom bounds.
            pos.y = Random.Range(Game.screenBottom + 0.5f, Game.screenTop - 0.5f);
            if (direction >= 0)
            {
                pos.x = Game.screenLeft - 2;
                this.transform.localPosition = pos;
            }
            else
            {
                pos.x = Game.screenRight + 2;
                this.transform.localPosition = pos;
            }
            this.transform.localPosition = pos;
            
            // The sweep runs as its own coroutine and isn't awaited; the random wait below is
            // timed from its start.
            StartCoroutine(StartMoveObstacle());
            nextUpdateTime = Random.Range(updateTimeMin, updateTimeMax);
            yield return new WaitForSeconds(nextUpdateTime);
        }
    }
    IEnumerator StartMoveObstacle()
    {
        Vector3 pos = this.transform.localPosition;
        SoundManager.PlaySound(2);
        if (direction >= 0)
        {
            // The distance from screenLeft - 2 to screenRight + 2 equals width with the symmetric
            // bounds CalculateScreenSize sets, and speed is 0.6 × width per second, so each sweep
            // takes about 1.67 s at any screen size, before the 3 s minimum wait ends.
            float width = Game.screenRight * 2 + 4;
            while (this.transform.localPosition.x <= Game.screenRight + 2)
            {
                pos = this.transform.localPosition;
                pos.x += (Time.deltaTime * width * 0.6f);
                this.transform.localPosition = pos;
                yield return null;
            }
        }
        else
        {
            float width = Game.screenRight * 2 + 4;
            while (this.transform.localPosition.x >= Game.screenLeft - 2)
            {
                pos = this.transform.localPosition;
                pos.x -= (Time.deltaTime * width * 0.6f);
                this.transform.localPosition = pos;
                yield return null;
            }
        }
        yield return null;
    }
   
}
