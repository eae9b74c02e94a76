using UnityEngine;

public class Projectile : MonoBehaviour {

	public GameObject target;
	public float damage;
	public AudioClip hitSound;

	void OnTriggerEnter (Collider col) {
		if(col.tag == "Enemy"){
			// Damage lands on whatever enemy the projectile touches first, which may not be its
			// target.
			col.gameObject.GetComponent<Enemy>().health -= damage;
			AudioSource.PlayClipAtPoint(hitSound, transform.position);
			Destroy (gameObject);
		}
	}
	// Update is called once per frame
	void Update () {
		if (target != null) {
			// Moves 60 units a second of game time toward the target: one a frame at 60 frames a second.
			transform.position = Vector3.MoveTowards (transform.position, target.transform.position, 60f * Time.deltaTime);
		} else {
			Destroy(gameObject);
		}
	}
}
