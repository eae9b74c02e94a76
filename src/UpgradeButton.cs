using UnityEngine;

/// <summary>
/// Clicking while hovered selects this button's index for the EmptySlot it sits under.
/// </summary>
public class UpgradeButton : MonoBehaviour {
	public GameManager gameManager;
	public string treeType;
	public int buttonIndex;

	private bool hovering = false;

	// Update is called once per frame
	void Update () {
		if (hovering && Input.GetButtonDown("Fire1")) {
			gameManager.SetSelectedTreeButton (buttonIndex, this.GetComponentInParent<EmptySlot>().gameObject);
		}
	}

	void OnMouseOver(){
		// While paused no hover starts and the tint freezes; leaving ends the hover in any case.
		if (Time.timeScale != 0) {
			GetComponentInChildren<Renderer>().material.color = Color.grey;
			hovering = true;
		}
	}
	
	void OnMouseExit(){
		hovering = false;
		if (Time.timeScale != 0) {
			GetComponentInChildren<Renderer>().material.color = Color.white;
		}
	}
}
