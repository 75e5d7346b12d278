/*
 * Draws an ellipse in the LineRenderer's local space at Start, with segments points plus one that
 * closes the loop.
 */
using UnityEngine;

public class Circle : MonoBehaviour
{
    public int segments;
    public float xradius;
    public float yradius;

    LineRenderer line;

    void Start()
    {
        line = gameObject.GetComponent<LineRenderer>();

        line.positionCount = segments + 1;
        line.useWorldSpace = false;

        CreatePoints();
    }

    void CreatePoints()
    {
        float x, y;

        float start = 0f;
        // Angles start 20 degrees clockwise from +Y and advance by 360/segments, so with segments
        // 4 the points sit at 20, 110, 200, 290 and 380 degrees.
        float d = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * d) * xradius;
            y = Mathf.Cos(Mathf.Deg2Rad * d) * yradius;

            line.SetPosition(i, new Vector3 (x, y, start));

            d += (360f / segments);
        }
    }
}
