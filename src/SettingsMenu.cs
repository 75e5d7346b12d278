/*
 * Fills and applies the settings widgets. OpenMenu builds the resolution dropdown from
 * Screen.resolutions and loads the stored resolution index, fullscreen state, quality level and
 * controller choice into the widgets. The Set methods are UI callbacks that read the widget's own
 * value rather than their argument, and apply it. Resolution and controller indices persist in
 * PlayerPrefs. Setup reruns OpenMenu and then matches the current screen resolution to a list
 * index. SetResolution depends on the resolutions array that OpenMenu fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;
    bool menuOpened;
    Resolution[] resolutions;
    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown qualityDropdown;
    public Toggle fullscreenToggle;
    public TMP_Dropdown controllerDropdown;
    public void Start()
    {
        // Start opens the menu only if OpenMenu has not already run.
        if (!menuOpened)
        {
            Debug.Log("Start");
            OpenMenu();
        }
    }
    public void OpenMenu()
    {
        menuOpened = true;
        resolutions = Screen.resolutions;

        resolutionDropdown.ClearOptions();
        List<string> tempList = new List<string>();

        // GetInt returns 0 when the key has never been saved, so a first run shows the first
        // listed resolution.
        int currentResolutionIndex = PlayerPrefs.GetInt("Resolution");


        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            tempList.Add(option);
        }
        resolutionDropdown.AddOptions(tempList);
        // The stored index is applied after the options are added. If the resolution list differs
        // from the one it was saved against, the index can name a different mode.
        resolutionDropdown.value = currentResolutionIndex;
        resolutionDropdown.RefreshShownValue();

        fullscreenToggle.isOn = Screen.fullScreen;

        qualityDropdown.value = QualitySettings.GetQualityLevel();

        controllerDropdown.value = PlayerPrefs.GetInt("Controller");
    }
    public void SetResolution(int value)
    {
        int index = resolutionDropdown.value;
        // The resolutions array is filled by OpenMenu, so this must not run before the menu has
        // been opened.
        Resolution resolution = resolutions[index];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt("Resolution", index);
    }
    public void SetVolume(float value)
    {
        // Passes the value straight to the mixer's exposed "Volume" parameter, with no conversion.
        audioMixer.SetFloat("Volume", value);
    }
    public void SetQuality(int value)
    {
        int index = qualityDropdown.value;
        QualitySettings.SetQualityLevel(index);
    }
    public void SetFullscreen(bool value)
    {
        // Switches fullscreen mode and keeps the current resolution.
        Screen.fullScreen = fullscreenToggle.isOn;
    }
    public void SetControls(int value)
    {
        int index = controllerDropdown.value;
        Debug.Log("Control is: " + index);
        PlayerPrefs.SetInt("Controller", index);
        // The static controller field is updated immediately, so the choice takes effect without
        // reloading.
        GameMaster.controller = index;
    }
    public void Setup()
    {
        Debug.Log("Current Resolution: " + Screen.currentResolution.width + " by " + Screen.currentResolution.height);
        OpenMenu();
        bool resFound = false;
        resolutions = Screen.resolutions;
        // The loop does not stop at the first match, so when several entries share width and
        // height, the last one wins. For example, matches at indices 5 and 6 store 6.
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (Screen.resolutions[i].width == Screen.currentResolution.width)
            {
                if (Screen.resolutions[i].height == Screen.currentResolution.height)
                {
                    Debug.Log("Found screen resolution");
                    resFound = true;
                    resolutionDropdown.value = i;
                    PlayerPrefs.SetInt("Resolution", i);

                }
            }
        }
        if (!resFound)
        {
            Debug.Log("Screen resolution not found");
            // If nothing matches, it falls back to the last listed resolution and applies it.
            Resolution resolution = resolutions[resolutions.Length - 1];
            Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
            resolutionDropdown.value = resolutions.Length - 1;
            PlayerPrefs.SetInt("Resolution", resolutions.Length - 1);
        }
    }
}
