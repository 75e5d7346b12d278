/*
 * Logic node that switches between two objects: when an input changes, true shows activeObject and
 * hides inactiveObject, and false does the reverse. It subscribes and unsubscribes the same way as
 * the other nodes.
 */
using UnityEngine;

public class LogicStateObject : LogicObject
{
    public GameObject activeObject;
    public GameObject inactiveObject;

    public new void Awake()
    {
        GameMaster.OnAreaChange += AreaChange;
        if (!setupInputs)
        {
            SetupInputs();
        }
    }

    public new void SetupInputs()
    {
        Debug.Log("Setting up inputs");
        for (int i = 0; i < inputs.Length; i++)
        {
            inputs[i].id = i;
            inputs[i].OnValueChange += ValueChange;
        }

        setupInputs = true;
    }

    public new void AreaChange()
    {
        for (int i = 0; i < inputs.Length; i++)
        {
            inputs[i].OnValueChange -= ValueChange;
        }
        GameMaster.OnAreaChange -= AreaChange;
    }

    public new void ValueChange(int id)
    {
        if (!setupInputs)
        {
            SetupInputs();
        }

        bool value = inputs[id].Value;

        // Both references must be set; the shown object follows whichever input changed last.
        activeObject.SetActive(value);
        inactiveObject.SetActive(!value);
    }
}
