/*
 * The period key runs game time at ten times speed, and the comma key restores normal speed.
 */
using UnityEngine;

public class Debug : MonoBehaviour {

	void Update () {
		if(Input.GetKeyDown(KeyCode.Period)) {
			Time.timeScale = 10f;
		}
		if(Input.GetKeyDown(KeyCode.Comma)) {
			Time.timeScale = 1f;
		}
	}
}
