/*
 * Base for logic nodes wired by LogicWire components. Awake gives each input wire its index as id
 * and subscribes to its change event, and an area change removes those subscriptions and the
 * area-change handler. These methods aren't virtual, so subclasses redeclare them with new to
 * subscribe their own ValueChange; calls made from the base methods bind to the base versions.
 */
using UnityEngine;

public class LogicObject : MonoBehaviour
{
    public LogicWire[] inputs;
    public LogicWire[] outputs;
    [HideInInspector]
    public bool setupInputs;

    public void Awake()
    {
        GameMaster.OnAreaChange += AreaChange;
        // setupInputs stops a second subscription, which would make each change call the handler
        // twice.
        if (!setupInputs)
        {
            SetupInputs();
        }
    }

    public void SetupInputs()
    {
        for (int i = 0; i < inputs.Length; i++)
        {
            // The id is the wire's index here, so the event argument indexes back into inputs; a
            // wire shared by two nodes keeps the id set last.
            inputs[i].id = i;
            inputs[i].OnValueChange += ValueChange;
        }

        setupInputs = true;
    }

    public void AreaChange()
    {
        for (int i = 0; i < inputs.Length; i++)
        {
            inputs[i].OnValueChange -= ValueChange;
        }
        GameMaster.OnAreaChange -= AreaChange;
    }

    public void ValueChange(int id)
    {
        if (!setupInputs)
        {
            SetupInputs();
        }
        Debug.Log(inputs[id].Value);
    }
}
