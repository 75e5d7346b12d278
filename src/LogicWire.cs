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
            // Throws NullReferenceException if nothing has subscribed yet, because the event is
            // invoked without a check.
            OnValueChange(id);
        }
    }

    public delegate void ValueChange(int id);

    public event ValueChange OnValueChange;
}
