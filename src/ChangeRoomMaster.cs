/*
 * Runs a character selection screen over the prefabs in pLibrary. viewPrefabID is the entry being
 * viewed, and GeneralSave.playerPrefabID is the chosen one. Start loads the save, makes sure the
 * first library entry is unlocked and spawns a preview at the origin. NextPrefab and
 * PreviousPrefab then wrap the index, destroy the old preview and either spawn the new one or show
 * the locked label. UseButton changes the choice only in memory. BackButton writes it to disk
 * before loading the saved scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class ChangeRoomMaster : MonoBehaviour
{
    public PlayerLibrary pLibrary;

    /// <summary>
    /// An index outside the prefabs array throws here, and Start reads it with whatever value
    /// viewPrefabID was given in the inspector.
    /// </summary>
    public GameObject PlayerPrefab
    {
        get
        {
            // Return the prefab at the currently viewed index
            return pLibrary.prefabs[viewPrefabID].prefab;
        }
    }


    private GameObject playerInstance;

    [SerializeField]
    private TextMeshPro nameText;

    [SerializeField]
    private GameObject lockedText;

    [SerializeField]
    private Toggle useToggle;

    [SerializeField]
    private GameObject checkmark;

    [SerializeField]
    private GameObject useButton;

    [SerializeField]
    private SceneLoader sl;

    /// <summary>
    /// Public and serialized, so the inspector value sets which entry Start shows first.
    /// </summary>
    public int viewPrefabID;

    // Start is called before the first frame update
    void Start()
    {
        if (!GeneralSave.hasLoaded)
        {
            GeneralSaveManager.LoadGeneral();
        }

        // Unlocking index 0 guarantees at least one selectable character.
        if (!GeneralSave.IsCharacterUnlocked(pLibrary.prefabs[0].name))
        {
            GeneralSave.UnlockCharacter(pLibrary.prefabs[0].name);
        }

        nameText.text = pLibrary.prefabs[viewPrefabID].name;

        // Unlike NextPrefab, Start spawns the preview whatever its unlock state and leaves
        // lockedText and useButton as they are in the scene.
        playerInstance = Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);

        if (viewPrefabID == GeneralSave.playerPrefabID)
        {
            checkmark.SetActive(true);
        }
        else
        {
            checkmark.SetActive(false);
        }
    }

    public void NextPrefab()
    {
        viewPrefabID += 1;

        // Wraps past the end. With 3 prefabs, index 2 becomes 3 and then resets to 0.
        if (viewPrefabID >= pLibrary.prefabs.Length)
        {
            viewPrefabID = 0;
        }

        // The old preview is removed before anything new is spawned, so a locked entry leaves no
        // model on screen.
        Destroy(playerInstance);

        nameText.text = pLibrary.prefabs[viewPrefabID].name;

        if (GeneralSave.IsCharacterUnlocked(pLibrary.prefabs[viewPrefabID].name))
        {
            playerInstance = Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
            lockedText.SetActive(false);
            useButton.SetActive(true);


            if (viewPrefabID == GeneralSave.playerPrefabID)
            {
                checkmark.SetActive(true);
            }
            else
            {
                checkmark.SetActive(false);
            }
        }
        else
        {
            lockedText.SetActive(true);
            useButton.SetActive(false);
        }
    }

    public void PreviousPrefab()
    {
        viewPrefabID -= 1;

        // Wraps below zero. With 3 prefabs, index 0 becomes -1 and then 2.
        if (viewPrefabID < 0)
        {
            viewPrefabID = pLibrary.prefabs.Length - 1;
        }

        Destroy(playerInstance);

        nameText.text = pLibrary.prefabs[viewPrefabID].name;

        if (GeneralSave.IsCharacterUnlocked(pLibrary.prefabs[viewPrefabID].name))
        {
            playerInstance = Instantiate(PlayerPrefab, Vector3.zero, Quaternion.identity);
            lockedText.SetActive(false);
            useButton.SetActive(true);

            if (viewPrefabID == GeneralSave.playerPrefabID)
            {
                checkmark.SetActive(true);
            }
            else
            {
                checkmark.SetActive(false);
            }
        }
        else
        {
            lockedText.SetActive(true);
            useButton.SetActive(false);
        }
    }

    public void BackButton()
    {
        // Saving here is what makes a UseButton choice last between sessions.
        GeneralSaveManager.SaveGeneral();

        sl.LoadSavedScene();
    }

    public void UseButton()
    {
        // Only the checkmark is turned on; NextPrefab and PreviousPrefab turn it off again when
        // viewing another entry.
        if (viewPrefabID != GeneralSave.playerPrefabID)
        {
            GeneralSave.playerPrefabID = viewPrefabID;
            checkmark.SetActive(true);
        }
    }
}
