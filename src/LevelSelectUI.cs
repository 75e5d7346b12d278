/*
 * Shows a level's completion stats on the level-select object and loads the level when the player
 * enters its trigger. Awake reveals the stats panel only for completed levels and formats the
 * stored best time. Entering loads the scene override when one is set, otherwise the level's first
 * area.
 */
using UnityEngine;
using TMPro;

public class LevelSelectUI : MonoBehaviour
{
    [SerializeField] private LevelObject level;

    [SerializeField] private string scene;
    [SerializeField] private SceneLoader sceneLoader;

    [Header("Timer Objects")]
    [SerializeField] private GameObject levelStats;
    [Space]

    [SerializeField] private GameObject rank1obj;
    [SerializeField] private GameObject rank2obj;
    [SerializeField] private GameObject rank3obj;
    [Space]

    [SerializeField] private TextMeshProUGUI bestTime;

    public void Awake()
    {
        //If level is complete
        if (GeneralSave.IsLevelComplete(level.name))
        {
            levelStats.SetActive(true);
            
            if (GeneralSave.levelTimes.ContainsKey(level.name))
            {
                // Formats as minutes'seconds"milliseconds with no padding, so 1 min 5 s 30 ms
                // reads 1'5"30.
                bestTime.SetText(GeneralSave.levelTimes[level.name].minutes.ToString() + "'" + GeneralSave.levelTimes[level.name].seconds.ToString() + "\""
                + GeneralSave.levelTimes[level.name].milliseconds.ToString());
            }
            else
            {
                bestTime.gameObject.SetActive(false);
            }

        }
        else
        {
            levelStats.SetActive(false);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (string.IsNullOrEmpty(scene))
                sceneLoader.LoadSceneByName(level.areas[0].scene);
            else
                sceneLoader.LoadSceneByName(scene);
        }
    }
}
