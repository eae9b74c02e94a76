/*
 * Runs a timed splash as one coroutine: it fades the ImprojamSplash fader, fades this object's
 * sprite in and out, then switches the music to track 0 and loads the scene named in ceneToLoad.
 * The coroutine only sets flags, and Update moves alpha by deltaTime/fadeTime each frame and
 * writes it to the sprite.
 */
using UnityEngine;
using System.Collections;

public class SplashScript : MonoBehaviour
{

    public string ceneToLoad;
    public float fadeTime;
    public float timeToFadeInImproJam;
    public float timeToFadeInSplash;
    public float timeToFadeOutSplash;

    bool fadeIn;
    bool fadeOut;

    float alpha;

    // Use this for initialization
    void Start()
    {
        // The coroutine is started by its name as a string, so renaming DisplayScene breaks this
        // call.
        StartCoroutine("DisplayScene");
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeIn && alpha < 1)
        {
            alpha += Time.deltaTime / fadeTime;
            if (alpha >= 1)
            {
                alpha = 1;
                fadeIn = false;
            }
        }
        if (fadeOut && alpha > 0)
        {
            alpha -= Time.deltaTime / fadeTime;
            if (alpha <= 0)
            {
                alpha = 0;
            }
        }

        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }

    IEnumerator DisplayScene()
    {
        GameObject.Find("ImprojamSplash").GetComponent<FadeScript>().setAlpha(0);
        
        yield return new WaitForSeconds(timeToFadeInImproJam);
        GameObject.Find("ImprojamSplash").GetComponent<FadeScript>().FadeOut(2);

        yield return new WaitForSeconds(timeToFadeInSplash + 2);
        GameObject.Find("ImprojamSplash").GetComponent<FadeScript>().FadeIn(2);
        yield return new WaitForSeconds(2f);
        FadeIn();
        // Waiting fadeTime first lets the fade-in finish. With fadeTime 1 and timeToFadeOutSplash
        // 2, the sprite stays fully shown for 2 seconds before it fades out.
        yield return new WaitForSeconds(fadeTime + timeToFadeOutSplash);
        FadeOut();
        yield return new WaitForSeconds(fadeTime);
        ChangeSceneToMainMenu();
    }

    void FadeIn()
    {
        fadeIn = true;
    }

    void FadeOut()
    {
        fadeOut = true;
    }

    void ChangeSceneToMainMenu()
    {
        GameObject.Find("MUSIC").GetComponent<MusicManager>().SetMusicTrack(0);
        Application.LoadLevel(ceneToLoad);
    }
}
