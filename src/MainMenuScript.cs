/*
 * Main menu buttons: each one starts a one-second fade to a named scene on the object named Fader.
 * GotoScene loads its scene at once, and quit closes the application. On Start the menu fades in.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeIn(1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GotoScene(string scene)
    {
        Application.LoadLevel(scene);
    }
    public void PlayGameButton_Click(int NewTrack)
    {


        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1f, "PreGameScene");



        // The music object may not be in the loaded scenes, so the track change is skipped when it
        // is absent. When it is present, the scene fade and the music cross-fade run at the same
        // time.
        GameObject soundPlayer = GameObject.Find("MUSIC");
        if (soundPlayer != null)
        {
            soundPlayer.GetComponent<MusicManager>().SetMusicTrack(NewTrack);
        }
    }
    public void HighscoreButton_Click()
    {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1f, "HighscoresScene");
    }

    public void AboutButton_Click()
    {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1f, "AboutScene");
    }

    public void SettingsButton_Click()
    {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1f, "SettingsMenu");
    }

    public void QuitButton_Click()
    {
        Application.Quit();
    }

}
