/*
 * Links two UI sliders to exposed AudioMixer parameters. Start copies the current mixer values
 * into the sliders, and each setter writes its value straight to the named parameter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class SoundControll : MonoBehaviour
{
    public AudioMixer mixer;

    public Slider musicSlider;
    public Slider gameSlider;
    // Use this for initialization
    void Start()
    {
        float musicMixerSliderValue;
        // Reading the mixer first makes the slider start where the mixer is, not at the slider's
        // own default value.
        mixer.GetFloat("musicVolume", out musicMixerSliderValue);
        musicSlider.value = musicMixerSliderValue;

        float gameMixerSliderValue;
        mixer.GetFloat("gamesoundVolume", out gameMixerSliderValue);
        gameSlider.value = gameMixerSliderValue;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setMusicVolume(float volume)
    {
        mixer.SetFloat("musicVolume", volume);
    }
    public void setGameVolume(float volume)
    {
        mixer.SetFloat("gamesoundVolume", volume);
    }

    public void setMasterVolume(float volume)
    {
        mixer.SetFloat("masterVolume", volume);
    }
}
