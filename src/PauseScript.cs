/*
 * Toggles pause with Escape or a button and cycles speed through 1x, 2x and 4x. Every unpaused
 * frame, Update reapplies the time scale for the current speed and sets the speed button's sprite
 * to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScript : MonoBehaviour {

	public GameObject pauseMenu;
	public Button speedButton;
	public Sprite speed1;
	public Sprite speed2;
	public Sprite speed4;

	private bool paused = false;
	private int speed = 0;

	public void SwitchPause () {
		paused = !paused;
		if (paused) {
			Time.timeScale = 0;
			pauseMenu.SetActive(true);
		} else {
			// This briefly gives 1, 2 or 3; the next Update sets the mapped value of 1, 2 or 4.
			Time.timeScale = speed + 1;
			pauseMenu.SetActive(false);
		}
	}
	public void ChangeSpeed () {
		speed += 1;
		// Three presses bring the speed back to 1x.
		if (speed >= 3) {
			speed = 0;
		}
	}

	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			SwitchPause ();
		}
		if (speed == 0 && paused == false) {
			Time.timeScale = 1;
			speedButton.GetComponent<Image>().sprite = speed1;
		}
		if (speed == 1 && paused == false) {
			Time.timeScale = 2;
			speedButton.GetComponent<Image>().sprite = speed2;
		}
		if (speed == 2 && paused == false) {
			Time.timeScale = 4;
			speedButton.GetComponent<Image>().sprite = speed4;
		}

	}
}
