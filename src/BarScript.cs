/*
 * Shows a bar's fill by setting its "Bar" child's width from a percent. Initialize must run before
 * SetPercent, because it caches the child and the base width.
 */
using UnityEngine;

public class BarScript : MonoBehaviour {

	private float initialWidth;
	private Transform child;
	
	private float currentPercent = 100f;

	public void Initialize () {
		child = gameObject.transform.FindChild("Bar");
		initialWidth = gameObject.GetComponent<RectTransform>().sizeDelta.x-4;
	}

	public void SetPercent (float percent) {
		RectTransform bar = child.GetComponent<RectTransform>();

		// Example: initialWidth 196 at 50 percent gives 196 - 98 = 98, which is negated and less
		// 4, so sizeDelta.x is -102; at 100 percent it is -4.
		float width = initialWidth + initialWidth*-1*(percent/100f);
		width *= -1;

		bar.sizeDelta = new Vector2 (width-4, bar.sizeDelta.y);
	}
}
