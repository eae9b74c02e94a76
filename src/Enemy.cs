/*
 * Per-frame enemy state: it tracks the distance to its nav destination, dies at zero health, takes
 * poison damage and thaws after being frozen.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {

	public float speed;
	public float strength;
	public float distanceLeft;
	public float health;
	public GameManager gameManager;
	public bool frozen = false;
	public bool poisoned = false;
	public GameObject particleDeath;

	public float frozenCount = 0;
	private float poisonTime = 0;

	// Update is called once per frame
	void Update () {
		distanceLeft = Vector3.Distance (transform.position, GetComponent<NavMeshAgent>().destination);

		if (health <= 0) {
			gameManager.enemies.Remove (gameObject);
			Instantiate (particleDeath, transform.position, transform.rotation);
			Destroy (gameObject);
		}

		poisonTime += Time.deltaTime;

		if (poisoned && poisonTime > 1f) {
			// Poison costs one health per second of game time; nothing in this class clears it.
			health--;
			poisonTime = 0f;
		}

		if (frozen == true) {
			frozenCount += Time.deltaTime;

			// Freezing lasts 5 seconds, after which the agent's speed goes back to the base speed
			// that FreezeTower had divided by three.
			if(frozenCount > 5) {
				frozen = false;
				frozenCount = 0;
				GetComponent<NavMeshAgent>().speed = speed;
			}
		}
	}

	void Start () {
		GetComponent<NavMeshAgent>().speed = speed;
	}
}
