/*
 * Shows the saved best time for one level on a TextMeshPro label, loading the general save first
 * if it has not been loaded yet. DisplayTime does the formatting and is static, so other code can
 * call it without an instance.
 */
using UnityEngine;
using TMPro;
public class BestTimeText : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro text;

    [SerializeField]
    private string level;
    // Start is called before the first frame update
    void Start()
    {
        // The general save must be loaded before DisplayTime reads GeneralSave.levelTimes.
        if (!GeneralSave.hasLoaded)
        {
            GeneralSaveManager.LoadGeneral();
        }

        // If no label is assigned in the inspector, it falls back to a TextMeshPro on the same
        // object. If there is none, it logs an error and stops.
        if (text == null)
        {
            text = GetComponent<TextMeshPro>();
            if (text == null)
            {
                Debug.LogError(name + " has no TextMeshPro assigned to it.");
                return;
            }
        }
        text.text = DisplayTime(level);
    }

    /// <summary>
    /// For a completed level, minutes and seconds are padded to two digits and milliseconds to
    /// four, joined by ' and ". For example, 3 min, 7 s, 45 ms gives 03'07"0045. An incomplete
    /// level gives "Not Completed".
    /// </summary>
    public static string DisplayTime(string levelName)
    {
        if (GeneralSave.IsLevelComplete(levelName))
        {
            string result = string.Empty;
            int m = GeneralSave.levelTimes[levelName].minutes;
            if (m < 10)
            {
                result += "0";
            }
            result += m;


            result += "\'";

            int s = GeneralSave.levelTimes[levelName].seconds;
            if (s < 10)
            {
                result += "0";
            }
            result += s;

            result += "\"";

            int ms = GeneralSave.levelTimes[levelName].milliseconds;
            if (ms < 10)
            {
                result += "000";
            }
            else if (ms < 100)
            {
                result += "00";
            }
            else if (ms < 1000)
            {
                result += "0";
            }
            result += ms;

            return result;
        }
        else
        {
            return "Not Completed";
        }
    }
}
