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
			// Moves one unit per frame toward the target.
			transform.position = Vector3.MoveTowards (transform.position, target.transform.position, 1f);
		} else if (target == null) {
			Destroy(gameObject);
		}
	}
}
