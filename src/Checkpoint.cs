/*
 * Tracks which checkpoint the player last touched and holds the life counter shown on it. When a
 * collider tagged Player enters this trigger, this becomes the static active checkpoint and every
 * checkpoint is told to update. The new one plays its ON animation and shows its title and text,
 * while the one activated before it plays OFF and hides them. GameMaster reads Checkpoint.active
 * for lives and for the respawn position.
 */
using TMPro;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    /// <summary>
    /// Shared by all checkpoints, and null by default until one is entered.
    /// </summary>
    public static Checkpoint active;
    public bool activated = false;
    [SerializeField] private Animation anim;
    [SerializeField] private int _lives;
    public int Lives
    {
        get => _lives;
        set
        {
            _lives = value;
            // Each write refreshes the label, so the decrement in GameMaster updates the display
            // too; reaching zero or below only logs here.
            text.text = _lives + string.Empty;
            if (_lives <= 0)
            {
                Debug.Log("Game Over");
            }
        }
    }

    public TextMeshPro text;
    public GameObject title;

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if (active != this)
            {
                active = this;
                activated = true;
                // Notifies every checkpoint, so the previous one turns its ON visuals off.
                foreach (var checkpoint in FindObjectsOfType<Checkpoint>()) checkpoint.CheckpointChange();
            }
        }
    }

    public void CheckpointChange()
    {
        Debug.Log("Checkpoint Change");
        // Checkpoints that were never activated skip both branches, so they don't replay OFF on
        // every change.
        if (activated)
        {
            if (active == this)
            {
                anim.Play("Checkpoint ON");

                title.SetActive(true);
                text.gameObject.SetActive(true);
            }
            else
            {
                activated = false;
            
                anim.Play("Checkpoint OFF");

                title.SetActive(false);
                text.gameObject.SetActive(false);

            }
        }
    }

    public void Close()
    {
        anim.Play("Door Close");
    }
    
    public void Open()
    {
        anim.Play("Door Open");
    }
}
