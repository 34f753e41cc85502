/*
 * A trigger relay: entering a collider tagged movingbox clears PlayerControl.instance.escapeBox
 * and turns that box into a trigger, and leaving it sets escapeBox back to true.
 */
using UnityEngine;

public class HeadChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other != null) {
			if (other.tag == "movingbox") {
				PlayerControl.instance.escapeBox = false;
				other.isTrigger = true;
				Debug.Log ("Body Ener Trigger");
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other != null) {
			if (other.tag == "movingbox") {
				PlayerControl.instance.escapeBox = true;
				Debug.Log ("Body Leave Trigger");
			}
		}
	}
}
