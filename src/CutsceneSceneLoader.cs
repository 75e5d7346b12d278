/*
 * When the flag object becomes active, marks the Cutscene level complete, saves, and loads the
 * saved scene; loading stops this repeating.
 */
using UnityEngine;

public class CutsceneSceneLoader : MonoBehaviour
{
    public SceneLoader sceneLoader;
    public GameObject flag;
    bool loading;

    void Update()
    {
        if(flag.activeInHierarchy && !loading)
        {
            LoadScene();
        }
    }

    public void LoadScene()
    {
        loading = true;
        GeneralSave.CompleteLevel("Cutscene");
        GeneralSave.Save();
        sceneLoader.LoadSavedScene();
    }
}
