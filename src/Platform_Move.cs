/*
 * Moves its platform upward at the controller's shared platformSpeed while platformIsMoving is
 * true. On touching the TopCollider, it hands itself to Game_Controller, which destroys it and
 * spawns the next platform.
 */
using UnityEngine;

public class Platform_Move : MonoBehaviour {
	//Use Game_Controller 
	private Game_Controller game;
	void Awake () {
		game = (Game_Controller) FindObjectOfType(typeof(Game_Controller));

	}

	void Update () {
		if(game.platformIsMoving == true){
			transform.Translate (Vector2.up * game.platformSpeed *Time.deltaTime);
		}
	}
	//DestroyPlatform when Platform is Finished
	void OnTriggerEnter2D (Collider2D other){
		if(other.tag.Equals("TopCollider")){
			game.DestroyPlatform(gameObject);
		}
	}
}
