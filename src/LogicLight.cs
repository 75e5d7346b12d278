/*
 * Logic node that swaps its MeshRenderer's material to show the state of whichever input changed
 * last. It subscribes to its inputs in Awake and unsubscribes on the next area change.
 */
using UnityEngine;

public class LogicLight : LogicObject
{
    [SerializeField] private Material offMaterial;
    [SerializeField] private Material onMaterial;
    private Renderer rend;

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

        // True selects onMaterial and false selects offMaterial; the renderer is looked up on
        // every change.
        if (inputs[id].Value)
        {
            gameObject.GetComponent<MeshRenderer>().material = onMaterial;
            Debug.Log("change mat on");
        }
        else
        {
            gameObject.GetComponent<MeshRenderer>().material = offMaterial;
            Debug.Log("change mat off");
        }
        Debug.Log(inputs[id].Value);
    }
}
