/*
 * Moves the player by physics. Update checks ground contact and jump input and sets the jump flag.
 * FixedUpdate turns the touch axis and that flag into forces on the Rigidbody2D, caps horizontal
 * speed, flips the sprite toward the movement and drives the animator. Control runs during play
 * and in some tutorial steps, and an obstacle's touch ends the run.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	/// <summary>
	/// Set in Awake so HeadChecker can write escapeBox.
	/// </summary>
	public static PlayerControl instance;

	public Animator anim;
	
	[HideInInspector]
	public bool facingRight = true;
	public float moveForce = 365.0f;
	public float maxSpeed = 5.0f;
	public float jumpForce = 1000.0f;

	private Transform groundCheck;
	private Transform headCheck;

	private bool grounded;
	private bool headed;

	/// <summary>
	/// Written by HeadChecker's triggers.
	/// </summary>
	public bool escapeBox;
	/// <summary>
	/// Lets a jump start without ground contact; nothing in this class sets it.
	/// </summary>
	public bool sided;

	public GameObject bloodSprite;

	[HideInInspector]
	public bool jump = false;

	void Awake() {
		instance = this;

		groundCheck = transform.Find ("groundCheck");
		headCheck = transform.Find ("headCheck");

		bloodSprite.SetActive (false);
	}

	void Start () {

	}

	void Update ()
	{
		if (Game.status == Game.Status.game_over) {
			bloodSprite.SetActive (true);

		} else {
			bloodSprite.SetActive (false);
		}

		if(Game.status != Game.Status.play) {

			if(Game.tutorial_mode != Game.TutorialMode.step2) {
				return;
			}
		}

		// The line from the body to the groundCheck child hits only the Ground layer; the shift
		// turns the layer index into a mask.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

		if(TouchManager.GetJump()) 
		{
			if(grounded || sided)
			{
				if(!jump)
				{
					Debug.Log ("Jump");
					jump = true;
				}
			}
		}
	}

	void FixedUpdate ()
	{
		// Tutorial steps 1 and 2 skip the early return, but Update lets only step 2 through, so in
		// step 1 the player walks but cannot jump.
		if(Game.status != Game.Status.play) {
			if(Game.tutorial_mode == Game.TutorialMode.step1) {

			}
			else if(Game.tutorial_mode == Game.TutorialMode.step2) {

			}
			else {
				anim.SetFloat("Speed", 0);
				return;
			}
		}

		float h = TouchManager.GetAxis ("Horizontal");

		anim.SetFloat ("Speed", Mathf.Abs (h));

		anim.SetBool ("Grounded", grounded);
		
		// Force is added only below max speed in the input direction: with h=1 and vx=5 it stops
		// pushing, while h=-1 and vx=5 gives -5 and still brakes.
		if (h * rigidbody2D.velocity.x < maxSpeed)
			rigidbody2D.AddForce (Vector2.right * h * moveForce);

		// Hard clamp in case one push overshoots maxSpeed.
		if (Mathf.Abs (rigidbody2D.velocity.x) > maxSpeed)
			rigidbody2D.velocity = new Vector2 (Mathf.Sign (rigidbody2D.velocity.x) * maxSpeed, rigidbody2D.velocity.y);

		if (h > 0 && !facingRight)
			Flip ();
		else if (h < 0 && facingRight)
			Flip ();

		if (jump) {
			anim.SetTrigger("Jump");
			SoundManager.PlaySound(1);
			
			rigidbody2D.AddForce(new Vector2(0f, jumpForce));

			jump = false;
		}
	}

	// An obstacle's touch ends the run: in a stage through its GamePlayManager, in the tutorial
	// (which has none) by the status that TutorialManager waits for.
	void OnTriggerEnter2D(Collider2D other)
	{
		// Only the first hit during play counts, because status leaves play once the run ends.
		if (other.tag != "Obstacle" || Game.status != Game.Status.play)
			return;

		if (GamePlayManager.instance != null)
			GamePlayManager.instance.FireGameOver ();
		else
			Game.status = Game.Status.game_over;
	}

	void Flip ()
	{
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;

		// Negating x scale mirrors the sprite and its child check points.
		theScale.x *= -1;
		this.transform.localScale = theScale;
	}
}
