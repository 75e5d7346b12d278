/*
 * Holds a boolean that a connected LogicOutput writes through ChangeValue.
 */
using UnityEngine;

public class LogicInput : MonoBehaviour
{
    public bool value;

    public void ChangeValue(bool newValue)
    {
        value = newValue;
    }
}
