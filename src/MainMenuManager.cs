/*
 * Runs the main menu. Start restores the three volume sliders from PlayerPrefs, and Update saves
 * them back every frame. Public play and quitGame methods load the game scene or quit. Each slider
 * has its own float key and its own changed flag, and a slider is restored only when its flag is
 * 1. On a first launch the sliders therefore keep their scene defaults.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject optionsMenu;
    public GameObject audioMenu;
    public GameObject creditsMenu;
    public GameObject howToPlayMenu;
    public Slider musicSlider;
    public Slider effectsSlider;
    public Slider speechSlider;

    private float musicLevel, effectsLevel, speechLevel;

    private void Start()
    {
        if (PlayerPrefs.GetInt("MusicVolumeChanged") == 1)
        {
            musicSlider.value = PlayerPrefs.GetFloat("musicSliderValue");
        }

        if (PlayerPrefs.GetInt("SpeechVolumeChanged") == 1)
        {
            speechSlider.value = PlayerPrefs.GetFloat("speechSliderValue");
        }

        if (PlayerPrefs.GetInt("SFXVolumeChanged") == 1)
        {
            effectsSlider.value = PlayerPrefs.GetFloat("effectsSliderValue");
        }
    }

    /// <summary>
    /// Writes all three slider values to PlayerPrefs on every frame, so the latest value is always
    /// saved, and sets their "changed" flags so that Start loads them the next time.
    /// </summary>
    void Update()
    {
        effectsLevel = effectsSlider.value;
        PlayerPrefs.SetFloat("effectsSliderValue", effectsLevel);
        PlayerPrefs.SetInt("SFXVolumeChanged", 1);
        musicLevel = musicSlider.value;
        PlayerPrefs.SetFloat("musicSliderValue", musicLevel);
        PlayerPrefs.SetInt("MusicVolumeChanged", 1);
        speechLevel = speechSlider.value;
        PlayerPrefs.SetFloat("speechSliderValue", speechLevel);
        PlayerPrefs.SetInt("SpeechVolumeChanged", 1);
    }

    public void play()
    {
        // Loads the scene by name, so MainScene must be included in the build settings.
        SceneManager.LoadScene("MainScene");
    }

    public void quitGame()
    {
        // Application.Quit has no effect when running in the Unity Editor.
        Application.Quit();
    }
}
