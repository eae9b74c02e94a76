using UnityEngine;

/// <summary>
/// Fades in over fadeTime on start and fades to the main menu when the menu button is used.
/// </summary>
public class SettingsMenuScript : MonoBehaviour 
{

	public GameObject fader;
	public float fadeTime;

	private float currentTime;
	private FadeScript fs;

	private bool endScene = false;
	private string newScene;

	private bool started = false;


	// Use this for initialization
	void Start()
	{
		// fader must be assigned in the inspector before Start runs.
		fs = fader.GetComponent<FadeScript>();
		fs.FadeIn(fadeTime);
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public void MenuButton_Click()
	{
        fs.FadeOutToScene(1, "MainMenuScene");

		endScene = true;
	}


}
