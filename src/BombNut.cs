/*
 * A bomb projectile homes on its target. When it touches any enemy, it damages every enemy within
 * splashRange of itself, spawns an explosion effect, plays a sound and destroys itself. It also
 * destroys itself as soon as its target is gone. The splash list comes from the GameManager's
 * shared enemy list, so a nut without a gameManager explodes without dealing damage.
 */
using UnityEngine;
using System.Collections;

public class BombNut : MonoBehaviour {

	public GameObject target;
	public GameObject ExplosionEffect;
	public float damage;
	public float splashRange;
	public GameManager gameManager;
	public AudioClip explodeSound;

	private ArrayList enemiesInRange = new ArrayList();

	void OnTriggerEnter (Collider col) {
		if(col.tag == "Enemy"){
			GetEnemiesInRange ();
			if(enemiesInRange.Count != 0){
				ExplodeEnemies ();
			}
			Instantiate (ExplosionEffect, transform.position, transform.rotation);
			AudioSource.PlayClipAtPoint(explodeSound, transform.position);
			Destroy (gameObject);
		}
	}
	
	void Update () {
		if (target != null) {
				// Moves 18 units a second of game time toward the target: 0.3 a frame at 60 frames a
				// second.
				transform.position = Vector3.MoveTowards (transform.position, target.transform.position, 18f * Time.deltaTime);
		} else {
			Destroy (gameObject);
		}
	}
	
	private void GetEnemiesInRange () {
		enemiesInRange.Clear ();

		if (gameManager != null) {
			if (gameManager.enemies != null) {
				foreach (GameObject enemy in gameManager.enemies) {
					if (enemy != null) {
						// The test is strict less-than, so an enemy exactly splashRange away takes
						// no damage.
						if (Vector3.Distance (enemy.transform.position, transform.position) < splashRange) {
							enemiesInRange.Add (enemy);
						}
					}
				}
			}
		}
	}
	
	private void ExplodeEnemies () {
		foreach (GameObject enemy in enemiesInRange) {
			if (enemy != null) {
				// This only lowers health; the enemy's own Update sees a value of zero or below
				// and removes it.
				enemy.GetComponent<Enemy> ().health -= damage;
			}
		}
	}
}
