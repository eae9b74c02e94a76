/*
 * A tower that, every shootFrequency seconds, slows each unfrozen enemy in range to a third of its
 * agent speed, marks it frozen and spawns freeze particles. Enemy restores the speed after 5
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class FreezeTower : MonoBehaviour {

	public GameObject freezeParticles;
	public float shootFrequency;
	public float range;
	public GameManager gameManager;
	public AudioClip freezeSound;

	private float timeToNextShot;
	private ArrayList enemiesInRange = new ArrayList();

	void Start () {
		// Starting at 10 lets the first pulse fire at once if shootFrequency is under 10.
		timeToNextShot = 10f;
	}

	private void GetEnemiesInRange () {
		enemiesInRange.Clear ();
		
		if (gameManager != null) {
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
	}

	private void FreezeEnemies () {
		foreach (GameObject enemy in enemiesInRange) {
			if (enemy != null) {
				// Skipping enemies that are already frozen stops repeated pulses from dividing
				// their speed again.
				if (enemy.GetComponent<Enemy> ().frozen == false) {
					enemy.GetComponent<NavMeshAgent> ().speed = enemy.GetComponent<NavMeshAgent> ().speed / 3;
					enemy.GetComponent<Enemy>().frozen = true;
				}
			}
		}

		// The sound plays only at normal speed, not when timeScale is 2, 4 or 10.
		if (Time.timeScale == 1) {
			AudioSource.PlayClipAtPoint(freezeSound, transform.position);
		}
	}

	void Update () {

		timeToNextShot += Time.deltaTime;

		if (timeToNextShot > shootFrequency) {

			GetEnemiesInRange ();
			
			if (enemiesInRange != null) {

				FreezeEnemies ();
				Instantiate (freezeParticles, transform.position, transform.rotation);
				timeToNextShot = 0f;

			}
		}
	}
}
