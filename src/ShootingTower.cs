/*
 * Once its cooldown has passed, the tower gathers the game manager's enemies that are within range
 * and fires a projectile at the one with the least distance left. The cooldown restarts only when
 * a shot is fired, so an idle tower shoots as soon as a target appears.
 */
using UnityEngine;
using System.Collections;

public class ShootingTower : MonoBehaviour {

	public GameObject projectile;

	public float shootFrequency;
	public float range;
	public GameManager gameManager;

	private float timeToNextShot;
	private GameObject target;
	private ArrayList enemiesInRange = new ArrayList();

	private float lowestDistance;

	void Start () {
		// Starting at 10 lets the first check pass at once whenever shootFrequency is below 10.
		timeToNextShot = 10;
	}

	void GetEnemiesInRange() {
		enemiesInRange.Clear ();

		if (gameManager.enemies != null) {
			foreach (GameObject currentGameObject in gameManager.enemies) {
				if (currentGameObject != null && Vector3.Distance (currentGameObject.transform.position, this.transform.position) < range) {
					enemiesInRange.Add (currentGameObject);
				}
			}
		}
	}

	void FindTarget() {
		// Only enemies whose distanceLeft is under 1000 can be chosen. If there are none, target
		// stays null and nothing is fired.
		lowestDistance = 1000;
		target = null;

		foreach (GameObject currentGameObject in enemiesInRange) {
			if (currentGameObject.GetComponent<Enemy>().distanceLeft < lowestDistance) {
				target = currentGameObject;
				lowestDistance = currentGameObject.GetComponent<Enemy>().distanceLeft;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		timeToNextShot += Time.deltaTime;

		if (timeToNextShot > shootFrequency) {
			GetEnemiesInRange ();
			if (enemiesInRange != null) {
				FindTarget ();
			}
			if (target != null) {
				GameObject clone = (GameObject)Instantiate (projectile, transform.position, transform.rotation);
				clone.GetComponent<Projectile> ().target = target;
				timeToNextShot = 0;
			}
		}
	}
}
