using UnityEngine;

public class HeartMove : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
void Update () {
		// Rises at a fixed 1.5 units per second and ignores platformSpeed.
		transform.Translate (Vector2.up * 1.5f *Time.deltaTime);
	}

	void OnTriggerEnter2D (Collider2D other){
		if(other.tag.Equals("TopCollider")){
			Destroy(gameObject);
		}
	}
}
