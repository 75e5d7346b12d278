using UnityEngine;

public class DangleArm : MonoBehaviour
{
    public GameObject shoulder;
    public GameObject elbow;
    public GameObject hand;

    public LineRenderer line;

    public float maxArmDistance = 1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Redraws shoulder, elbow and hand each frame, so the line needs at least three positions.
        line.SetPosition(0, shoulder.transform.position);
        line.SetPosition(1, elbow.transform.position);
        line.SetPosition(2, hand.transform.position);
    }
}
