/*
 * Turns touches on on-screen buttons into a horizontal axis and a jump flag held in static fields,
 * and colours the button sprites to show which are pressed. Each Update runs TouchProcess only
 * during play or the first two tutorial steps, and otherwise zeroes both values. GetAxis and
 * GetJump read the standard Input values first and fall back to these touch values.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour
{
	/// <summary>
	/// Set by each Awake, so the instance that woke last is the one referred to.
	/// </summary>
	public static TouchManager instance = null;
	
	public static bool isJumped = false;
	public static float axisValue;
	
	public SpriteRenderer leftButton;
	public SpriteRenderer rightButton;
	public SpriteRenderer jumpButton;
	public SpriteRenderer jumpButton1;
	
	// Use this for initialization
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Game.status == Game.Status.play || Game.tutorial_mode == Game.TutorialMode.step1 || Game.tutorial_mode == Game.TutorialMode.step2)
		{
			TouchProcess();
		} else
		{
			axisValue = 0f;
			isJumped = false;
		}
		
		if( axisValue > 0 )
		{
			leftButton.color = Color.white;
			rightButton.color = Color.green;
		}
		else if( axisValue < 0 )
		{
			leftButton.color = Color.green;
			rightButton.color = Color.white;
		}
		else
		{
			leftButton.color = Color.white;
			rightButton.color = Color.white;
		}

		if( isJumped )
		{ 
			jumpButton.color = Color.green;
			jumpButton1.color = Color.green;
		}
		else
		{
			jumpButton.color = Color.white;
			jumpButton1.color = Color.white;
		}
	}
	
	void FixedUpdate()
	{
	}
	
	public void TouchProcess()
	{
		
		bool detectTouch = false;
		foreach(Touch touch in Input.touches) {
			Vector3 wp = touch.position;	
			Ray _ray = Camera.main.ScreenPointToRay(wp);
			// A zero direction makes the ray a point test at the touch position, and the mask
			// limits hits to colliders on the TapControl layer.
			RaycastHit2D hit = Physics2D.Raycast(_ray.origin, Vector2.zero, Mathf.Infinity, 1 << LayerMask.NameToLayer("TapControl"));

			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{	
				if (hit.collider != null)
				{
					if (hit.collider.tag == "LeftButton")
					{
						// With several fingers, each touch overwrites the axis, so the last
						// matching touch in Input.touches wins.
						axisValue = -1.0f;
					} else if (hit.collider.tag == "RightButton")
					{
						axisValue = 1.0f;
					}
					
					if (hit.collider.tag == "JumpButton")
					{
						// Jump is true only in the frame a touch begins; holding the button clears
						// it next frame, so a held press yields one jump.
						if (touch.phase == TouchPhase.Began)
						{
							isJumped = true;
						} else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
						{
							isJumped = false;
						}
					}
					
					detectTouch = true;
				}		
			}else
			{
					
				// Ended or cancelled touches release whichever button they are over.
				if (hit.collider != null)
				{
					if (hit.collider.tag == "JumpButton")
					{
						isJumped	= false;
					}
					
					if( hit.collider.tag == "LeftButton" || hit.collider.tag == "RightButton" )
					{
						axisValue = 0f;
					}
				
					detectTouch = true;
				}
			}
		}
		
		// When no touch is over any button, both values are reset.
		if (!detectTouch)
		{
			axisValue = 0f;
			isJumped = false;
		}
	}
	
	public static float GetAxis( string type )
	{
		float value = Input.GetAxis(type);
		// A non-zero keyboard or controller axis takes priority over the touch axis.
		if( value == 0f )
		{
			value = axisValue;
		}
		return value;
	}

	public static bool GetJump()
	{
		bool value = Input.GetButtonDown("Jump");
		if( value == false )
		{
			value = isJumped;
		}
		return value;
	}
}
