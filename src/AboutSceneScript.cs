using UnityEngine;

public class AboutSceneScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Each scene opens from a full fade so the cover sprite starts opaque.
		GameObject.Find ("Fader").GetComponent<FadeScript>().FadeIn(1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GoBack() {
		// The menu scene loads only once alpha reaches 1.
		GameObject.Find ("Fader").GetComponent<FadeScript>().FadeOutToScene(1f, "MainMenuScene");
	}
}
