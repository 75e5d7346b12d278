/*
 * Carries one boolean between logic nodes: every set of Value, even to the same value, raises
 * OnValueChange with the wire's id.
 */
using UnityEngine;

public class LogicWire : MonoBehaviour
{
    public int id;

    private bool _value;
    public bool Value
    {
        get => _value;
        set
        {
            _value = value;
            // The null-conditional call skips the event when nothing listens.
            OnValueChange?.Invoke(id);
        }
    }

    public delegate void ValueChange(int id);

    public event ValueChange OnValueChange;
}
