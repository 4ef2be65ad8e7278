/*
 * Holds the shared game state: score, player and platform speeds, and the pause and game-over
 * flow. Other scripts find it with FindObjectOfType. Platforms reaching the top call
 * DestroyPlatform, which spawns a replacement below. Coins call UpdateScore, which raises both
 * speeds every 10th call and drops a heart every 85th. A heart resets both speeds to 1.
 */
using UnityEngine;

public class Game_Controller : MonoBehaviour {
	public GameObject[] Platform;
	public GameObject heart;
	public GameObject InGameUI;
	public GameObject EndGameUI;
	public GameObject PopUp;
	public GameObject Secondplatform;
	public int Score;
	public int HeartCheck;
	public int ScoreCheck;
	public AudioSource gameEndMusic;
	public GameObject[] place;
	public Player_Move player;
	public float resetTime = 2.0f; 
	public float playerSpeed = 1.0f;
	public float platformSpeed = 0.7f;
	public bool platformIsMoving = true;
	// Use this for initialization

	void Awake () {
		player = FindObjectOfType<Player_Move> ();
	}
	void Start () {
		Score = 0;
		Time.timeScale = 1f; 
	}
	
	// Update is called once per frame
	void Update () {
		// The player check fails once the player object is destroyed, so Escape cannot pause after
		// death.
		if (Input.GetKey (KeyCode.Escape) && player) {
			Time.timeScale = 0f; 
			NGUITools.SetActive (PopUp,true);
			audio.Stop ();
		}
	}

	//Destory & Recreate Platform

	public void DestroyPlatform (GameObject platform){		
		Destroy (platform.gameObject);
		CreatePlatform();
		
	}

	public void CreatePlatform () {
		// Integer Random.Range excludes the upper bound, so this picks index 0 to 3, and Platform
		// needs at least four prefabs.
		int platform_ID = Random.Range (0,4);
		// Each new platform is placed 5.4 units below the previous Secondplatform, then becomes
		// the reference for the next spawn.
		Secondplatform = Instantiate(Platform[platform_ID],new Vector3(Secondplatform.transform.position.x, Secondplatform.transform.position.y-5.4f, Secondplatform.transform.position.z),Quaternion.identity) as GameObject;
	}	


	//Destory Player

	public void DestroyPlayer (GameObject player){		
		Destroy (player.gameObject);
        Destroy(this.PopUp.gameObject);
		platformIsMoving = false;
		// The end sound starts 0.1 s after death and the end screen appears at 1.2 s.
		Invoke("GameEndSound",0.1f);
		Invoke("EndScreen",1.2f);
		audio.Stop ();
		
		
	}
	//Call Game End Sound

	public void GameEndSound(){
		gameEndMusic.Play ();
	}

	//Call End Game UI
	public void EndScreen (){
		NGUITools.SetActive (EndGameUI, true);
	}

	//UpdateScore
	
	public int UpdateScore (int num) {		
		//Increase platformSpeed,playerSpeed X
		if(ScoreCheck+1==10){
			ScoreCheck=0;
			platformSpeed+=0.25f; 
			playerSpeed+=0.3f;
			}
			else{
			ScoreCheck++;
			}
		//Heart Instantiate			
		if(HeartCheck+1==85){
			// This yields index 0 to 2, so place needs at least three entries.
			int heart_place = Random.Range(0,3);
			Instantiate(heart,place[heart_place].transform.position,Quaternion.identity);
			HeartCheck=0;
		}
		else{
			HeartCheck++;
		}
		Score+=num;			
		return Score;
	}

	//Heart Speed Reduce
	public void ReduceSpeed (GameObject heart){
		Destroy (heart.gameObject);
		playerSpeed = 1;
		platformSpeed =1;
	}
	
}
