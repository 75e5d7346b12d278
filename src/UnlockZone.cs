/*
 * The first time the player enters, unlocks the named character in GeneralSave and shows
 * GameMaster's unlock alert. Entries after the character is unlocked do nothing.
 */
using UnityEngine;

public class UnlockZone : MonoBehaviour
{
    [SerializeField] private string characterName;
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponentInParent<Player3D>())
        {
            Debug.Log("UNLOCK ZONE");
            if (!GeneralSave.IsCharacterUnlocked(characterName))
            {
                GeneralSave.UnlockCharacter(characterName);
                GameMaster.instance.UnlockAlert(characterName);
            }
        }    
    }
}
