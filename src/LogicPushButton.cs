/*
 * Pressure-style button. On each physics step it compares the distance between this object and the
 * button transform with activeDistance. It sets all outputs true on the step the button comes
 * within range and false on the step it leaves.
 */
using UnityEngine;

public class LogicPushButton : LogicObject
{
    public Transform button;

    public float activeDistance = 0.25f;

    /// <summary>
    /// Only transitions write, so each wire fires once per press and once per release, not on every
    /// step.
    /// </summary>
    private bool pushed;
    public void FixedUpdate()
    {
        if (Vector3.Distance(transform.position, button.position) <= activeDistance)
        {
            if (!pushed)
            {
                for (int i = 0; i < outputs.Length; i++)
                {
                    outputs[i].Value = true;
                }

                pushed = true;
            }
        }
        else if (pushed)
        {
            for (int i = 0; i < outputs.Length; i++)
            {
                outputs[i].Value = false;
            }

            pushed = false;
        }
    }
}
