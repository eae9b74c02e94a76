/*
 * Fades its sprite from opaque to clear at a fixed 0.005 alpha per physics step. After FadeOut is
 * called, it fades back toward opaque and sets HasFadedOut once alpha reaches 1.
 */
using UnityEngine;

public class FadeToBlackScript : MonoBehaviour {

	private float alpha=1;
	private bool fadeOut = false;
	public bool HasFadedOut = false;
	private bool fadeIn = true;

	// Use this for initialization
	void Start () {
		Color c = this.gameObject.GetComponent<SpriteRenderer>().color;
		c.a=1;
		this.gameObject.GetComponent<SpriteRenderer>().color = c;
	}
	
	void FixedUpdate () {
		if (fadeIn) {
			// The flag clears only on the step after alpha hits 0, because the clamp keeps alpha
			// there.
			if(alpha<=0) fadeIn=false;
			// At 50 physics steps a second, a full fade takes 200 steps, which is four seconds.
			alpha-=0.005f;
			alpha = Mathf.Clamp(alpha,0,1);
			Color c = this.gameObject.GetComponent<SpriteRenderer>().color;
			c.a = alpha;
			this.gameObject.GetComponent<SpriteRenderer>().color = c;
		}
		if (fadeOut) {
			if(alpha>=1) { fadeIn=false; HasFadedOut=true;}
			alpha+=0.005f;
			alpha = Mathf.Clamp(alpha,0,1);
			Color c = this.gameObject.GetComponent<SpriteRenderer>().color;
			c.a = alpha;
			this.gameObject.GetComponent<SpriteRenderer>().color = c;
		}
	}
	public void FadeOut(){
		fadeIn = false;
		fadeOut = true;
	}

	
}
