using UnityEngine;

public class SideCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Only colliders tagged "Wall" count. sided is a single bool, not a count of overlaps.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other != null)
		{
			if (other.tag == "Wall")
			{
				PlayerControl.instance.sided = true;
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
		if (other != null)
		{
			if (other.tag == "Wall")
			{
				PlayerControl.instance.sided = false;
				Debug.Log("Leave Trigger");
			}
		}
	}
}
