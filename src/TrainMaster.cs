/*
 * Runs a recurring train pass, using one countdown that alternates between a wait of frequency
 * seconds and a pass of travelTime seconds. During a pass the train object moves from startPoint
 * to endPoint as the countdown falls. At zero, StopTrain hides the train and restarts the wait.
 * scenes is indexed by GameMaster.instance.currentArea, so each area needs an entry.
 */
using UnityEngine;

[System.Serializable]
public class TrainData
{
    public Vector3 startPoint;
    public Vector3 endPoint;
    /// <summary>
    /// An inactive area never starts a train, while the countdown keeps falling.
    /// </summary>
    public bool isActive = true;
    public float frequency = 3.25f; // in seconds
    public float travelTime = 1.75f;   // in seconds
}
public class TrainMaster : MonoBehaviour
{
    public Transform trainObject;
    public TrainData[] scenes;
    
    [Space(10f)]
    public float trainCountdown;

    public bool passingTrain;
    bool cameraChangeSeen = false;

    private void Start()
    {
        
    }
    void Update()
    {
        trainCountdown -= Time.deltaTime;
        if (!passingTrain)
        {
            // If the death camera appeared during a pass, the next wait gets 2 extra seconds,
            // added only once.
            if (cameraChangeSeen)
            {
                cameraChangeSeen = false;
                Debug.Log("Adding 2 to timer");
                trainCountdown += 2f;
            }
            // look for the train in distance
            if (trainCountdown <= 0 && scenes[GameMaster.instance.currentArea].isActive)
            {
                StartTrain();
            }
        }
        else
        {
            if (GameMaster.instance.cameraFollow == GameMaster.CameraFollow.DEATHCAM)
            {
                cameraChangeSeen = true;
            }
            // The value of t falls from 1 to 0, so the train moves from startPoint to endPoint.
            // With travelTime 1.75 and a countdown of 0.875, it sits at the midpoint. On the last
            // frame the countdown can go negative, which places the train just past endPoint
            // before it is hidden.
            trainObject.position = Vector3.LerpUnclamped(
                scenes[GameMaster.instance.currentArea].endPoint,
                scenes[GameMaster.instance.currentArea].startPoint,
                (trainCountdown / scenes[GameMaster.instance.currentArea].travelTime));
            if (trainCountdown <= 0)
            {
                StopTrain();
            }
        }
    }

    public void StartTrain()
    {
        passingTrain = true;
        trainCountdown = scenes[GameMaster.instance.currentArea].travelTime;
        trainObject.position = scenes[GameMaster.instance.currentArea].startPoint;
        trainObject.gameObject.SetActive(true);
    }
    public void StopTrain()
    {
        passingTrain = false;
        trainCountdown = scenes[GameMaster.instance.currentArea].frequency;
        trainObject.gameObject.SetActive(false);
    }
}
