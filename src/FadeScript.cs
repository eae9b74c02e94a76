/*
 * Fades a full-screen sprite by driving its alpha. FadeIn goes from 1 to 0 and FadeOut from 0 to
 * 1, each over the given seconds of game time. FadeOutToScene loads the named scene when the
 * fade-out completes. Alpha is written to the sprite every frame, so setAlpha takes visible effect
 * on the next Update.
 */
using UnityEngine;

public class FadeScript : MonoBehaviour {

	private bool fadeIn, fadeOut;
	
	private float alpha = 1;
	private string newScene;
	
	private float fadeInTime, fadeOutTime;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(fadeOut && alpha < 1) {
			// Example: a time of 1 at 60 fps adds about 0.017 per frame and reaches 1 after one
			// second; at timeScale 0 the fade stalls.
			alpha += Time.deltaTime / fadeOutTime;
			if(alpha >= 1) {
				alpha = 1;
				fadeOut = false;
				
				FadeOutEnded();
			}
		}
		
		if(fadeIn && alpha > 0) {
			alpha -= Time.deltaTime / fadeInTime;
			if(alpha <= 0) {
				alpha = 0;
				fadeIn = false;
				
				FadeInEnded();
			}
		}
		
		SpriteRenderer renderer = this.gameObject.GetComponent<SpriteRenderer>();
		renderer.color = new Color(1,1,1,alpha);
	}
	
	public void FadeIn(float time) {
		this.fadeInTime = time;
		
		this.fadeIn = true;
		this.alpha = 1;
		
		this.FadeInStarted();
	}
	
	public void FadeOut(float time) {
		this.fadeOutTime = time;
		
		this.fadeOut = true;
		this.alpha = 0;
		
		this.FadeOutStarted();
	}
	
	public void FadeOutToScene(float time, string scene) {
		this.FadeOut(time);
		// Setting the scene after FadeOut starts works because the name is read only when the fade
		// ends, in a later Update.
		this.newScene = scene;
	}
	
	private void FadeInStarted() {
	}
	
	private void FadeOutStarted() {
		
	}
	
	private void FadeInEnded() {
	}
	
	private void FadeOutEnded() {
		
		// A scene loads only when a non-empty name was given.
		if(this.newScene != string.Empty && this.newScene != null) {
			this.GotoScene(this.newScene);
		}
	}
	
	private void GotoScene(string scene) {
		
		Application.LoadLevel(scene);
	}
	
	public void setAlpha(float newalpha){
		alpha = newalpha;
	}
}
