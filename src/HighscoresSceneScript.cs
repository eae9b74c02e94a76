using UnityEngine;

/// <summary>
/// Fades in on entry and fades back to the main menu on GoBack.
/// </summary>
public class HighscoresSceneScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeIn(1);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void GoBack()
    {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1f, "MainMenuScene");
    }
}
