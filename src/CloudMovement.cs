using UnityEngine;

public class CloudMovement : MonoBehaviour {

	private float speed;
	// Use this for initialization
	void Start () {
		speed = Random.Range (0.01f,0.1f);
	}
	
	// Update is called once per frame
	void Update () {
		// Moves a fixed amount per frame scaled by timeScale, so the drift stops when paused.
		transform.position = new Vector3 (transform.position.x - (speed * Time.timeScale), transform.position.y, transform.position.z);
	}
}
