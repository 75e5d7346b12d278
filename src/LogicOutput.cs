/*
 * Stores a boolean and passes each new value to its connected LogicInput; SetValue is private, so
 * only this class can call it.
 */
using UnityEngine;

public class LogicOutput : MonoBehaviour
{
    public bool value;

    public LogicInput connectedInput;

    private void SetValue(bool newValue)
    {
        value = newValue;
        connectedInput.ChangeValue(value);
    }
}
