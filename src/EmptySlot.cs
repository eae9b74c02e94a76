using UnityEngine;

public class EmptySlot : MonoBehaviour {

	public GameObject[] UpgradeButtons;
	public GameManager gameManager;
	public int treeIndex;
	public bool facingLeft;

	private bool hovering = false;

	// Update is called once per frame
	void Update () {
		// Clicks are ignored while paused so no upgrade menu opens.
		if (hovering && Time.timeScale != 0 && Input.GetButtonDown ("Fire1")) {
			for (int i = 0; i < UpgradeButtons.Length; i++) {
				UpgradeButtons [i].SetActive (true);
			}
			gameManager.SetSelectedTree (treeIndex);
		}
	}

	public void DeactivateButtons () {
		for (int i = 0; i < UpgradeButtons.Length; i++) {
			UpgradeButtons [i].SetActive (false);
		}
	}

	void OnMouseOver () {
		// While paused no hover starts and the tint freezes; leaving ends the hover in any case.
		if (Time.timeScale != 0) {
			GetComponentInChildren<Renderer> ().material.color = Color.grey;
			hovering = true;
		}
	}

	void OnMouseExit () {
		hovering = false;
		if (Time.timeScale != 0) {
			GetComponentInChildren<Renderer> ().material.color = Color.white;
		}
	}
}
