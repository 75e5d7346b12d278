/*
 * When the player enters this trigger and no train is passing, zeroes the countdown, so the next
 * Update can start a train.
 */
using UnityEngine;

public class TrainTrigger : MonoBehaviour
{
    TrainMaster master;
    private void Start()
    {
        master = GameMaster.instance.GetComponent<TrainMaster>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (!master.passingTrain && other.GetComponentInParent<Player3D>())
        {
            master.trainCountdown = 0;
        }
    }
}
