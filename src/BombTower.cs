/*
 * A tower that, once more than shootFrequency seconds have passed, fires a BombNut at the enemy in
 * range with the smallest distanceLeft, which is the one closest to its destination. Enemies in
 * range are read from the GameManager's shared list. The timer resets only when a nut is actually
 * fired.
 */
using UnityEngine;
using System.Collections;

public class BombTower : MonoBehaviour {

	public GameObject bombNut;
	public float shootFrequency;
	public float range;
	public GameManager gameManager;
	public AudioClip bombShoot;
	
	private float timeToNextShot;
	private GameObject target;
	private float lowestDistance;
	private ArrayList enemiesInRange = new ArrayList();

	void Start () {
		// Starting at 10 lets the first shot come as soon as an enemy is in range, as long as
		// shootFrequency is under 10.
		timeToNextShot = 10f;
	}

	private void GetEnemiesInRange () {
		enemiesInRange.Clear ();
		
		if (gameManager.enemies != null) {
			foreach (GameObject enemy in gameManager.enemies) {
				if (enemy != null) {
					if (Vector3.Distance (enemy.transform.position, transform.position) < range) {
						enemiesInRange.Add (enemy);
					}
				}
			}
		}
	}

	private void FindTarget () {
		// 1000 acts as a ceiling: an enemy whose distanceLeft is 1000 or more is never chosen.
		lowestDistance = 1000f;
		target = null;

		foreach (GameObject enemy in enemiesInRange) {

			if (enemy.GetComponent<Enemy> ().distanceLeft < lowestDistance) {
				target = enemy;
				lowestDistance = enemy.GetComponent<Enemy> ().distanceLeft;
			}
		}
	}

	void Update () {

		timeToNextShot += Time.deltaTime;

		if (timeToNextShot > shootFrequency) {

			GetEnemiesInRange ();

			if (enemiesInRange != null) {

				FindTarget ();

				// target is null when no enemy in range was picked.
				if(target != null) {

					GameObject nut = (GameObject) Instantiate(bombNut, transform.position, transform.rotation);
					nut.GetComponent<BombNut>().target = target;
					// The nut needs the manager to find the enemies in its splash.
					nut.GetComponent<BombNut>().gameManager = gameManager;
					AudioSource.PlayClipAtPoint(bombShoot, transform.position);
					// With no target the timer stays above shootFrequency, so the search repeats
					// every frame until a shot fires.
					timeToNextShot = 0f;
				}
			}
		}
	}
}
