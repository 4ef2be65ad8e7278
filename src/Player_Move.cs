using UnityEngine;


public class Player_Move : MonoBehaviour {
	
	private Rigidbody2D player;
	public Animator anim;
	private Game_Controller Game;
	private InGameUiHandler buttons;
	//Check a Player's Current Behaviour
	public PlayerState state = PlayerState.Idle;
	
	void Awake () {
		//Player's Animation
		anim = GetComponent<Animator> ();

		//Player's RigidBody 2D
		player = GetComponent<Rigidbody2D> ();

		//Use Game_Controller
		Game = (Game_Controller) FindObjectOfType(typeof(Game_Controller));
		buttons = FindObjectOfType<InGameUiHandler> ();
	}

	// Update is called once per frame
	void Update () {

		//Player Rotation
		if (state == PlayerState.movingRight) {
			// The sign of x scale sets which way the sprite faces; the 0.4 magnitude must match in
			// both branches.
			transform.localScale = new Vector3(0.4f,0.4f,1);			
		}  else if(state == PlayerState.movingLeft) {
			transform.localScale = new Vector3(-0.4f,0.4f,1);
		}
		//Player's Behaviour (Move & Stop)
		if(Input.GetKey(KeyCode.RightArrow)){
			goRight();
		}else if(Input.GetKey(KeyCode.LeftArrow)){
			goLeft();
		}else if(buttons.RightButton.state != UIButtonColor.State.Pressed && buttons.LeftButton.state != UIButtonColor.State.Pressed){
			// Idle is set and Run cleared so a stale trigger cannot restart the run animation.
			state = PlayerState.Idle;
			anim.SetTrigger("Idle");
			anim.ResetTrigger("Run");

		}


	}
	
	//Player will GO RIGHT
	public void goRight () {
		//Velocity Zero
		if (state == PlayerState.movingLeft) {
			// Clearing velocity on reversal makes the turn immediate instead of first cancelling
			// the old momentum.
			player.velocity = Vector2.zero;
		}
		player.AddForce (Vector2.right * Game.playerSpeed);
		anim.SetTrigger ("Run");
		anim.ResetTrigger ("Idle");
		state = PlayerState.movingRight;
		
	}
	//Player will GO LEFT
	public void goLeft () {
		//Velocity Zero
		if (state == PlayerState.movingRight) {
			player.velocity = Vector2.zero;	
		}
		player.AddForce (-Vector2.right * Game.playerSpeed);
		anim.SetTrigger ("Run");
		anim.ResetTrigger ("Idle");
		state = PlayerState.movingLeft;
		
	}
    //Player Trigger Event (Coin & Finish Line & Heart)
    void OnTriggerEnter2D (Collider2D other){
		if(other.tag.Equals("Coin")){
			//Destroy Coin Object
			Destroy (other.gameObject);
			//Coin Sound
			audio.Play();
			//Score+1
			Game.UpdateScore(1);
		}
		if(other.tag.Equals("Finish")){
			//Game End
			Game.DestroyPlayer(gameObject);
			// Destroy takes effect after the current frame, so this object's AudioSource still
			// plays.
			audio.Play();      
			
		}
		if(other.tag.Equals("Heart")){
			//Player Speed Reduce
			Game.ReduceSpeed(other.gameObject);
		}
	}
    
    

		



}
