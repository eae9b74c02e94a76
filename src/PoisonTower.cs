/*
 * A tower that, every shootFrequency seconds, marks each enemy in range as poisoned, spawns poison
 * particles and plays two release sounds. Enemy then takes one health per second.
 */
using UnityEngine;
using System.Collections;

public class PoisonTower : MonoBehaviour {

	public GameObject poisonParticles;
	public float shootFrequency;
	public float range;
	public GameManager gameManager;
	public AudioClip releaseSound1;
	public AudioClip releaseSound2;

	private float timeToNextShot;
	private ArrayList enemiesInRange = new ArrayList();

	// Use this for initialization
	void Start () {
		// Starting at 10 lets the first release fire at once if shootFrequency is under 10.
		timeToNextShot = 10f;
	}

	private void GetEnemiesInRange () {
		enemiesInRange.Clear ();
		
		if (gameManager != null) {
			if (gameManager.enemies != null) {
				foreach (GameObject enemy in gameManager.enemies) {
					if (enemy != null) {
						// The test is strict less-than, so an enemy exactly range away is not
						// poisoned.
						if (Vector3.Distance (enemy.transform.position, transform.position) < range) {
							enemiesInRange.Add (enemy);
						}
					}
				}
			}
		}
	}

	private void PoisonEnemies () {
		foreach (GameObject enemy in enemiesInRange) {
			if (enemy != null) {
				// Enemies that are already poisoned are left alone, so poison does not stack.
				if (enemy.GetComponent<Enemy> ().poisoned == false) {
					enemy.GetComponent<Enemy>().poisoned = true;
				}
			}
		}
	}

	void Update () {
		
		timeToNextShot += Time.deltaTime;
		
		if (timeToNextShot > shootFrequency) {
			
			GetEnemiesInRange ();
			
			if (enemiesInRange != null) {
				
				PoisonEnemies ();
				Instantiate (poisonParticles, transform.position, transform.rotation);
				AudioSource.PlayClipAtPoint(releaseSound1, transform.position);
				AudioSource.PlayClipAtPoint(releaseSound2, transform.position);
				// The timer resets after every release, including releases with no enemy in range.
				timeToNextShot = 0f;
				
			}
		}
	}
}
