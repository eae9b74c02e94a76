/*
 * Shows a level's cutscene sprites one after another, then fades to that level's game scene. The
 * level comes from the SelectedLevel preference. Update moves to the next sprite, looked up by
 * name, every DialogTimeDurationInSec seconds, and the skip button goes straight to the game
 * scene.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

public class PreGameSceneScript : MonoBehaviour
{

    private int cutSceneIndex = 0;
    public Sprite[] CutScenes;
    DateTime changeCutScene;

    int selectedLevel = 1;
    public int DialogTimeDurationInSec = 6;
    // Use this for initialization
    void Start()
    {
        GameObject.Find("Fader").GetComponent<FadeScript>().FadeIn(1);
        // Setting the deadline in the past makes the first Update show cutscene 1 at once.
        changeCutScene = DateTime.Now.AddSeconds(-999);

        selectedLevel = PlayerPrefs.GetInt("SelectedLevel");
        // PlayerPrefs.GetInt returns 0 for a missing key, so an unset level is treated as level 1
        // and saved as 1.
        if (selectedLevel == 0)
        {
            selectedLevel = 1;
            PlayerPrefs.SetInt("SelectedLevel", selectedLevel);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (DateTime.Now >= this.changeCutScene)
        {
            this.cutSceneIndex++;
            // The match is a substring of the sprite name: level 2 at step 3 looks for a name
            // containing Cutscene 2-3.
            var cutScene = CutScenes.Where(cs => cs.name.Contains(String.Format("Cutscene {0}-{1}", selectedLevel, this.cutSceneIndex))).FirstOrDefault();
            
            // No sprite for this step ends the sequence. Levels other than 1 to 3 go to the first
            // game scene.
            if (cutScene == null)
            {
                switch (selectedLevel)
                {
                    case 1:
                        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene");
                        break;
                    case 2:
                        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene 2");
                        break;
                    case 3:
                        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene 3");
                        break;
                    default:
                        GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene");
                        break;
                }
            }
            GameObject cutSceneHolder = GameObject.Find("CutSceneDialogHolder");
            // After the last step, cutScene is null, which clears the holder's sprite while the
            // fade runs.
            cutSceneHolder.GetComponent<SpriteRenderer>().sprite = cutScene;
            this.changeCutScene = DateTime.Now.AddSeconds(this.DialogTimeDurationInSec);
        }
    }

    public void SkipButton_Click()
    {
        switch (selectedLevel)
        {
            case 1:
                GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene");
                break;
            case 2:
                GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene 2");
                break;
            case 3:
                GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene 3");
                break;
            default:
                GameObject.Find("Fader").GetComponent<FadeScript>().FadeOutToScene(1, "GameScene");
                break;
        }
    }
}
