/*
 * Plays one clip from a list and changes track by fading the volume to zero, swapping the clip and
 * fading back up. SetMusicTrack only records the request, and Update fades frame by frame, calling
 * SetMusicTrackInstant once silence is reached. SetVolume sets the target that Update applies when
 * no switch is running.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioSource audio;

    GameObject soundPlayer;
    public string managerTag;
    public bool dontDestroy;

    public AudioClip[] clips;
    public int startIndex;
    public float startVolume;
    public float fadeTime;

    int currentIndex;
    int newIndex;
    bool changingTrack;
    float volume;
    float goalVolume;
    float newVolume;

    // Use this for initialization
    void Start()
    {
        soundPlayer = this.gameObject;
        // MainMenuScript and SplashScript find this object by the name MUSIC, so this rename is
        // what lets them reach it.
        soundPlayer.name = managerTag;

        if (dontDestroy)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        newIndex = startIndex;
        currentIndex = startIndex;
        newVolume = startVolume;
        goalVolume = startVolume;
        volume = newVolume;
        audio.clip = clips[currentIndex];
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (changingTrack)
        {
            // If SetMusicTrack is called again with the current index during a fade-out, this
            // rising branch runs and reverses the fade without changing the clip.
            if (newIndex == currentIndex)
            {
                // The rate is 1/fadeTime per second whatever the goal is, so with fadeTime 2 and
                // goal 1 the rise takes about 2 seconds.
                newVolume += Time.deltaTime / fadeTime;
                if (newVolume >= goalVolume)
                {
                    newVolume = goalVolume;
                    changingTrack = false;
                }
            }
            else
            {
                newVolume -= Time.deltaTime / fadeTime;
                if (newVolume <= 0)
                {
                    SetMusicTrackInstant(newIndex);
                    newVolume = 0;
                }
            }
        }

        if (!changingTrack)
        {
            newVolume = goalVolume;
        }

        if (newVolume != volume)
        {
            volume = newVolume;
            audio.volume = volume;
        }
    }

    public void SetMusicTrack(int trackIndex)
    {
        newIndex = trackIndex;
        changingTrack = true;
    }

    public void SetMusicTrackInstant(int trackIndex)
    {
        currentIndex = trackIndex;
        audio.clip = clips[currentIndex];
        audio.Play();

    }

    public int getTrack()
    {
        return currentIndex;
    }

    public void SetVolume(float volume)
    {
        goalVolume = volume;
    }

    public float getVolume()
    {
        return volume;
    }
}
