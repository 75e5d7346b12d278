/*
 * Logic node whose value persists across area changes. Inputs set the value and forward it to
 * every output, and the value is stored in GameMaster's level data under dataTag plus -value. On
 * its first Update it reads the stored value, falling back to the serialized one, and pushes it to
 * the outputs. When the area changes it writes the value back and unsubscribes.
 */
using UnityEngine;

public class LogicLDCValue : LogicObject
{
    [SerializeField] private bool value;

    [SerializeField]
    private string dataTag;

    private bool setup;

    /// <summary>
    /// Declared with new so the handlers subscribed are this class's AreaChange and ValueChange,
    /// not LogicObject's.
    /// </summary>
    public new void Awake()
    {
        GameMaster.OnAreaChange += AreaChange;
        if (!setupInputs)
        {
            SetupInputs();
        }
    }

    private void Update()
    {
        // Deferred to the first Update, which comes after every Awake, so listeners on the output
        // wires are subscribed before the stored value is pushed.
        if (!setup)
        {
            GetValue();
            setup = true;
        }
    }

    public new void SetupInputs()
    {
        for (int i = 0; i < inputs.Length; i++)
        {
            inputs[i].id = i;
            inputs[i].OnValueChange += ValueChange;
        }

        setupInputs = true;
    }

    private void GetValue()
    {
        value = GameMaster.instance.ldc.GetBool(dataTag + "-value", value);
        for (int i = 0; i < outputs.Length; i++)
        {
            if (!setupInputs)
            {
                SetupInputs();
            }
            outputs[i].Value = value;
            Debug.Log("set output");
        }
    }

    public void SaveValue()
    {
        // Unity's == treats a destroyed component as null, so a subscription left by a destroyed
        // object returns without writing.
        if (this == null)
            return;
        Debug.Log("saved values");
        GameMaster.instance.ldc.SetBool(dataTag + "-value", value);
    }

    public new void AreaChange()
    {
        SaveValue();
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
        // The input that changed last sets the value, overriding the others.
        value = inputs[id].Value;
        
        for (int i = 0; i < outputs.Length; i++)
        {
            outputs[i].Value = value;
        }
    }
}
