/*
 * Holds the enemy at its starting rotation and picks a material by horizontal direction. Rising x
 * uses matWalkingLeft; anything else uses matWalkingRight.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

	public Material matWalkingLeft;
	public Material matWalkingRight;

	private Quaternion startRotation;
	
	private Vector3 previousLoc;

	private float RotateTime;

	// Use this for initialization
	void Start () {
		startRotation = transform.rotation;
		previousLoc = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// This undoes any rotation applied since the last frame.
		transform.rotation = startRotation;

		if (transform.position.x > previousLoc.x) {
			GetComponent<MeshRenderer>().material = matWalkingLeft;
		} else {
			GetComponent<MeshRenderer>().material = matWalkingRight;
		}

		previousLoc = transform.position;
	}
}
