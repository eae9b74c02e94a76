using UnityEngine;

public class RemoveAfter : MonoBehaviour {

	public float timeTillRemove;
	private float count;
	// Update is called once per frame
	void Update () {
		// Counts scaled time, so removal is delayed while paused.
		count += Time.deltaTime;
		
		if (count >= timeTillRemove){
			Destroy(gameObject);
		}
	}
}
