/*
 * Checks the logic wiring: a push button drives a wire whose changes switch a state object and a
 * light, an output passes its value to an input, and a remembered value node copies its input to
 * its output and keeps it through the level data carrier across an area change. Scenes are
 * registered with lambdas that assign the captured locals, so the test can reach the objects after
 * Host.LoadScene or StartLevel has built them.
 */
using UnityEngine;
using Xunit;

public class LogicTests : LevelWorld
{
    [Fact]
    public void PushButtonDrivesAStateObjectAndALightOncePerEdge()
    {
        LogicWire wire = null;
        LogicPushButton button = null;
        LogicStateObject state = null;
        LogicLight light = null;
        var (on, off) = (new Material(null), new Material(null));
        Host.RegisterScene("Circuit", () =>
        {
            wire = Add<LogicWire>("Wire");
            button = Add<LogicPushButton>("Button");
            (button.button, button.inputs, button.outputs) = (Add<Transform>("Cap"), new LogicWire[0], new[] { wire });
            // The cap starts raised at y = 1; lowering it to 0.2 counts as a press.
            button.button.position = Vector3.up;
            state = Add<LogicStateObject>("State");
            (state.inputs, state.activeObject, state.inactiveObject) = (new[] { wire }, new GameObject("Open"), new GameObject("Shut"));
            light = Add<MeshRenderer>("Light").gameObject.AddComponent<LogicLight>();
            light.inputs = new[] { wire };
            Host.Set(light, "onMaterial", on);
            Host.Set(light, "offMaterial", off);
        });
        Host.LoadScene("Circuit");
        int changes = 0;
        // A counter on OnValueChange shows the wire fires once per press and once per release, not
        // on every frame.
        wire.OnValueChange += _ => changes++;
        Host.Step(3);
        Assert.Equal(0, changes);
        button.button.position = Vector3.up * 0.2f;
        Host.Step(3);
        Assert.Equal((1, true, false), (changes, state.activeObject.activeSelf, state.inactiveObject.activeSelf));
        // While the button is pressed, the state object shows its active object and the light uses
        // the "on" material; on release both switch back.
        Assert.Same(on, light.GetComponent<MeshRenderer>().material);
        button.button.position = Vector3.up;
        Host.Step(3);
        Assert.Equal((2, false, true), (changes, state.activeObject.activeSelf, state.inactiveObject.activeSelf));
        Assert.Same(off, light.GetComponent<MeshRenderer>().material);

        var output = Add<LogicOutput>();
        output.connectedInput = Add<LogicInput>();
        // SetValue is called through SendMessage, and the value arrives on the connected input.
        output.SendMessage("SetValue", true);
        Assert.True(output.connectedInput.value);
    }

    [Fact]
    public void RememberedValueFollowsItsInputsAndSurvivesAnAreaChange()
    {
        LogicWire input = null, output = null;
        Host.RegisterScene("Area 1", () =>
        {
            Area(Vector3.zero);
            (input, output) = (Add<LogicWire>("In"), Add<LogicWire>("Out"));
            var node = Add<LogicLDCValue>("Node");
            (node.inputs, node.outputs) = (new[] { input }, new[] { output });
            Host.Set(node, "dataTag", "door");
        });
        StartLevel();
        Assert.False(output.Value);
        input.Value = true;
        Host.Step();
        Assert.True(output.Value);
        gm.sceneLoader.LoadSceneByName("Area 2");
        Host.Step(3);
        // Leaving the area stores the node's value in the carrier under its data tag followed by
        // "-value".
        Assert.True(gm.ldc.bools["door-value"]);
        gm.sceneLoader.LoadSceneByName("Area 1");
        Host.Step(3);
        // Back in Area 1, a fresh node restores the output as true without its input being set.
        Assert.True(output.Value);
    }
}
