/*
 * Each frame draws the arm by copying the shoulder, elbow and hand positions into the line
 * renderer's first three points.
 */
using UnityEngine;

public class PlayerArm : MonoBehaviour
{
    public GameObject shoulder;
    public GameObject elbow;
    public GameObject hand;
    public LineRenderer line;



    // Update is called once per frame

    private void Update()
    {
        line.SetPosition(0, shoulder.transform.position);
        line.SetPosition(1, elbow.transform.position);
        line.SetPosition(2, hand.transform.position);

    }
}
