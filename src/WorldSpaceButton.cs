/*
 * On and Off show or hide the assigned back object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldSpaceButton : MonoBehaviour
{
    public GameObject back; 
    public void On()
    {
        back.SetActive(true);
    }
    public void Off()
    {
        back.SetActive(false);
    }
}
