/*
 * Builds the level select screen from saved progress. It loads the save if nothing has loaded yet,
 * enables each button when the level before it is complete, and shows the recorded time for each
 * completed level. Checking an unknown level adds it to the saved dictionary as incomplete.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectMenu : MonoBehaviour
{
    public Selectable hospitalButton;
    public Selectable htubeButton;
    public Selectable trainButton;
    public Selectable endButton;

    public TextMeshProUGUI hospitalTime;
    public TextMeshProUGUI htubeTime;
    public TextMeshProUGUI trainTime;

    private void Start()
    {
        if (!GeneralSave.hasLoaded)
        {
            GeneralSaveManager.LoadGeneral();
        }

        // Each button depends on the previous level: Hospital needs Cutscene, HTube needs
        // Hospital, Train needs HTube System and the end needs Train.
        hospitalButton.interactable = GeneralSave.IsLevelComplete("Cutscene");
        htubeButton.interactable = GeneralSave.IsLevelComplete("Hospital");
        trainButton.interactable = GeneralSave.IsLevelComplete("HTube System");
        endButton.interactable = GeneralSave.IsLevelComplete("Train");

        hospitalTime.SetText(DisplayTime("Hospital"));
        htubeTime.SetText(DisplayTime("HTube System"));
        trainTime.SetText(DisplayTime("Train"));
    }

    private void Update()
    {
        
    }

    private string DisplayTime(string levelName)
    {
        if (GeneralSave.IsLevelComplete(levelName))
        {
            string value = string.Empty;

            // A level marked complete must also have an entry in levelTimes, or this lookup throws
            // KeyNotFoundException.
            int temp = GeneralSave.levelTimes[levelName].minutes;

            // Minutes and seconds are padded to two digits and the last field to four: 5, 7 and 42
            // give 05'07"0042; values of 1000 or more get no padding.
            if (temp < 10)
            {
                value += "0";
            }

            value += temp;

            value += "'";
            
            temp = GeneralSave.levelTimes[levelName].seconds;
            
            if (temp < 10)
            {
                value += "0";
            }
            
            value += temp;

            value += "\"";
            
            temp = GeneralSave.levelTimes[levelName].milliseconds;

            if (temp < 10)
            {
                value += "000";
            }
            else if (temp < 100)
            {
                value += "00";
            }
            else if (temp < 1000)
            {
                value += "0";
            }

            value += temp;
            
            return value;
        }
        else
        {
            return "Not Completed";
        }
    }
}
