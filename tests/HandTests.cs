/*
 * Drives the player's hands, arms, faces, cursor follower, pogo stick, fleeing agent and wheel by
 * placing a main camera and a mouse pixel through Aim, stepping the world, and checking where
 * bodies and transforms end up. Aim turns a point on the z = 0 plane into the pixel over it, so
 * components read the cursor as they would in play, and several tests re-aim partway through to
 * change direction. Results that come from physics are checked by sign or within a range, not as
 * exact values.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class HandTests : WorldTest
{
    /// <summary>A main camera ten units back, and the mouse on the pixel over this point of the plane z = 0.</summary>
    static void Aim(Vector3 point)
    {
        // The camera is created only on the first call in a world; later calls only move the
        // existing one.
        if (Camera.main == null) Add<Camera>("Camera").tag = "MainCamera";
        Camera.main.transform.position = new Vector3(0, 0, -10);
        Vector3 v = Camera.main.WorldToViewportPoint(point);
        // Viewport coordinates run from 0 to 1, so scaling by the screen size gives the pixel.
        Input.mousePosition = new Vector3(v.x * Screen.width, v.y * Screen.height);
    }

    /// <summary>
    /// The tolerance is ten times looser than the one in EffectsTests, because these positions come
    /// out of physics steps.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " ~ " + actual);

    [Fact]
    public void PushingHandStopsAtAWallPushesBothApartSlapsOnceSlidesAndStaysInReach()
    {
        Aim(new Vector3(5, 0, 0));
        var body = Add<PlayerExperimental>("Body");
        body.rb = body.gameObject.AddComponent<Rigidbody>();
        body.rb.mass = 100;
        body.hand = Add<Transform>("Hand");
        (body.maxDeltaDistance, body.layerMask) = (0.1f, 1);
        var source = Add<AudioSource>();
        Host.Set(body, "audioSource", source);
        Host.Set(body, "slapSound", Sound());
        var wall = Add<BoxCollider>("Wall");
        (wall.transform.position, wall.size) = (new Vector3(1.5f, 0, 0), new Vector3(0.2f, 10, 10));
        var crate = wall.gameObject.AddComponent<Rigidbody>();
        // Body and crate both have mass 100, so the push moves them apart: the body goes negative
        // x and the crate positive x.
        crate.mass = 100;
        Host.Step(30);
        Assert.Equal(wall.transform.position.x - 0.11f, body.hand.position.x, 3);
        Assert.True(body.rb.velocity.x < 0 && crate.velocity.x > 0);
        // Only one slap is played across 30 steps, even though the hand stays against the wall.
        Assert.Equal(1, source.plays);

        // With zero friction and the aim raised to y = 2, the hand keeps its x at the wall but
        // slides above 0.2.
        wall.material.dynamicFriction = 0;
        Aim(new Vector3(5, 2, 0));
        Host.Step(10);
        Assert.Equal(wall.transform.position.x - 0.11f, body.hand.position.x, 3);
        Assert.True(body.hand.position.y > 0.2f);
        wall.gameObject.SetActive(false);
        Host.Step(30);
        // With the wall gone, the hand heads toward x = 5 but stops 1.9 to 2 units from the body.
        Assert.InRange(Vector3.Distance(body.hand.position, body.transform.position), 1.9f, 2f);
        body.rb.velocity = Vector3.zero;
        // The hand is placed 0.005 short of the cursor point in Player3D.mousePos, and one step
        // must leave its x unchanged to three decimals.
        body.hand.position = Player3D.mousePos - new Vector3(0.005f, 0, 0);
        float x = body.hand.position.x;
        Host.Step();
        Assert.Equal(x, body.hand.position.x, 3);
    }

    [Fact]
    public void MenuHandDragsTheMapOnlyWhileTheButtonIsHeld()
    {
        Aim(new Vector3(5, 0, 0));
        var menuHand = Add<MenuHand>("Body");
        menuHand.hand = Add<Transform>("Hand");
        var (map, line) = (Add<Transform>("Map"), Add<LineRenderer>());
        line.positionCount = 3;
        // The shoulder is the MenuHand's own transform at the origin, so reach is measured from
        // there, and the hand moves at most 0.1 per step.
        foreach (var (field, value) in new (string, object)[] { ("rb", Add<Rigidbody>()), ("line", line), ("elbow", Add<Transform>()), ("shoulder", menuHand.transform), ("map", map), ("maxDeltaDistance", 0.1f) })
            Host.Set(menuHand, field, value);
        Host.Step(5);
        // Without Fire1 held, the map does not move.
        Assert.Equal(Vector3.zero, map.position);
        Input.Press("Fire1");
        Host.Step(5);
        // After five steps with the button held, the map has moved 0.45 along x.
        Assert.Equal(0.45f, map.position.x, 3);
        Assert.Equal(menuHand.hand.position, line.GetPosition(2));
        Host.Step(30);
        // Thirty more steps bring the hand to 1.9 to 2 along x and no further.
        Assert.InRange(menuHand.hand.position.x, 1.9f, 2f);
        Input.Release("Fire1");
        Aim(new Vector3(1.995f, 0, 0));
        Host.Step();
        // After release, a hand 0.005 from the aim point is left where it is.
        menuHand.hand.position = new Vector3(1.99f, 0, 0);
        Host.Step();
        Assert.Equal(1.99f, menuHand.hand.position.x, 3);
    }

    [Fact]
    public void ThirdHandAndArmsAimAtTheMouseAndDrawShoulderElbowHand()
    {
        Aim(new Vector3(5, 0, 0));
        var third = Add<ThirdHand>("Third Hand");
        (third.joint, third.player, third.multiplier) = (third.gameObject.AddComponent<ConfigurableJoint>(), Add<Transform>("Body"), 1);
        var arm = Add<ArmPositioner>("Back Arm");
        (arm.th, arm.line) = (third, Add<LineRenderer>());
        var arms = new MonoBehaviour[] { arm, Add<PlayerArm>(), Add<DangleArm>() };
        foreach (var part in arms)
        {
            // Each arm gets its own shoulder, elbow and hand objects, but all three share
            // arm.line.
            foreach (var field in new[] { "shoulder", "elbow", "hand" }) Host.Set(part, field, new GameObject(field));
            Host.Set(part, "line", arm.line);
        }
        arm.line.positionCount = 3;
        (arm.linerb, arm.elbowrb) = (arm.hand.AddComponent<Rigidbody>(), arm.elbow.AddComponent<Rigidbody>());
        arm.hand.transform.position = new Vector3(0, 1, 0.5f);
        Host.Step();
        Assert.Equal(new Vector3(-2, 0, 0), third.joint.targetVelocity);
        // The back arm's hand body is driven at speed 8 along (1, -1, -0.5), and its elbow is kept
        // at z of at least 0.2.
        Near(new Vector3(1, -1, -0.5f).normalized * 8, arm.linerb.velocity);
        Assert.True(arm.elbowrb.position.z >= 0.2f);
        // With every arm enabled, the shared line's third point holds the DangleArm's hand.
        Assert.Equal(((DangleArm)arms[2]).hand.transform.position, arm.line.GetPosition(2));
        third.SendMessage("OnCollisionStay", null);
        arms[1].enabled = arms[2].enabled = false;
        Host.Step();
        // After the collision message, with the other arms disabled, the third point sits at the
        // ThirdHand's position, offset forward by the hand's z.
        Assert.Equal(third.transform.position + arm.hand.transform.position.z * Vector3.forward, arm.line.GetPosition(2));
        (arm.frontArm, arm.hand.transform.position, arm.elbow.transform.position) = (true, new Vector3(0, 1, -0.5f), new Vector3(0, 0, 0.3f));
        Host.Step();
        // Setting frontArm moves the elbow to the other side, at z of at most -0.2.
        Assert.True(arm.elbowrb.position.z <= -0.2f);
    }

    [Fact]
    public void PlayerHandTurnsToTheMousePushesOffWallsAndPushesObjects()
    {
        Aim(new Vector3(5, 0, 0));
        var hand = Add<PlayerHand>("Hand");
        var body = Add<Rigidbody>("Body");
        Host.Set(hand, "player", body);
        Host.Set(hand, "targetHand", Add<Transform>("Target", hand));
        (hand.col, hand.pushMultiplier, hand.layerMask, hand.objectMask, hand.objectForce) = (Add<Transform>("Col"), 1, 1 << 8, 1, 1);
        var wall = Add<BoxCollider>("Wall");
        (wall.transform.position, wall.gameObject.layer) = (Vector3.right, 8);
        Host.Step();
        Near(Vector3.right, hand.transform.rotation * Vector3.forward);
        // The wall at x = 1 has a default unit box, so its face is at 0.5; the hand faces +x and
        // stops there while the body is pushed toward negative x.
        Near(new Vector3(0.5f, 0, 0), hand.col.position);
        Assert.True(body.velocity.x < 0);
        // On layer 0 the wall matches objectMask, so a Rigidbody on it is pushed to +x instead.
        wall.gameObject.layer = 0;
        var crate = wall.gameObject.AddComponent<Rigidbody>();
        Host.Step();
        Assert.True(crate.velocity.x > 0);
        wall.gameObject.SetActive(false);
        Host.Step();
        // With nothing in the way, the hand collider sits 2 units out along the aim.
        Near(new Vector3(2, 0, 0), hand.col.position);
    }

    [Fact]
    public void FacesLookTowardTheCursorAndThePlayerWithinTheirClamps()
    {
        Player3D.mousePos = new Vector3(5, 0, 0);
        var face = Add<PlayerFace>();
        face.face = Add<Transform>("Face", face);
        face.face.localPosition = new Vector3(0, 0, -0.5f);
        (face.distanceClamp, face.distanceMultiplier) = (0.5f, 0.3f);
        var npc = Add<NPC>();
        npc.face = Add<Transform>("NPC Face", npc);
        npc.transform.position = new Vector3(0, 0, 0.3f);
        Host.Step();
        // The face keeps its z of -0.5 and moves 0.2121 toward the cursor along x, within
        // distanceClamp 0.5.
        Near(new Vector3(0.2121f, 0, -0.5f), face.face.localPosition);
        // The Player3D is added after the NPC, so the NPC has to find a player that appears later;
        // two steps later its face is 1 unit toward that player.
        Add<Player3D>().transform.position = new Vector3(-5, 0, 0);
        Host.Step(2);
        Near(new Vector3(-1, 0, 0), npc.face.localPosition);
    }

    [Fact]
    public void MouseFollowerSitsWhereTheCursorMeetsThePlane()
    {
        Aim(new Vector3(3, -2, 0));
        var follower = Add<MouseTransform>();
        Host.Step();
        // The follower lands exactly on the aimed point on the z = 0 plane.
        Near(new Vector3(3, -2, 0), follower.transform.position);
    }

    [Fact]
    public void PogoStickBouncesOncePerCooldown()
    {
        var pogo = Add<PogoStick>();
        (pogo.player, pogo.hand, pogo.playerForce, pogo.handForce, pogo.active, pogo.disabledTime) = (Add<Rigidbody>("Body"), Add<Rigidbody>("Hand"), 6, 2, true, 0.5f);
        var source = Add<AudioSource>();
        Host.Set(pogo, "source", source);
        Host.Set(pogo, "effect", Sound());
        pogo.player.velocity = new Vector3(1, -3, 0);
        // The second trigger in the same frame is ignored because the first one cleared active.
        pogo.OnTriggerEnter(null);
        pogo.OnTriggerEnter(null);
        // The player's y velocity is replaced by playerForce 6 while x stays 1, the hand gets
        // handForce 2 upward, and the effect plays once.
        Assert.Equal((new Vector3(1, 6, 0), new Vector3(0, 2, 0), 1, false), (pogo.player.velocity, pogo.hand.velocity, source.plays, pogo.active));
        Host.Step(26);
        // After 26 steps, enough for disabledTime 0.5, the stick is active again.
        Assert.True(pogo.active);
    }

    [Fact]
    public void AgentFleesRightWhenThePlayerComesNear()
    {
        var agent = Add<AgentController>();
        agent.agent = agent.gameObject.AddComponent<NavMeshAgent>();
        var player = Add<Player3D>();
        player.transform.position = new Vector3(-4, 0, 0);
        Host.Step();
        // At 4 units away the player causes no move; at 2 units the destination becomes (5, 0, 0).
        Assert.Equal(Vector3.zero, agent.agent.destination);
        player.transform.position = new Vector3(-2, 0, 0);
        Host.Step();
        Assert.Equal(new Vector3(5, 0, 0), agent.agent.destination);
    }

    [Fact]
    public void WheelSpinsWithTheArrowsAndShowsClampedMotion()
    {
        var wheel = Add<ExampleWheelController>();
        wheel.gameObject.AddComponent<Rigidbody>();
        wheel.acceleration = 10;
        wheel.motionVectorRenderer = Add<MeshRenderer>();
        wheel.motionVectorRenderer.material = new Material(null);
        int motion = Shader.PropertyToID("_MotionAmount");
        Input.Press("UpArrow");
        Host.Step();
        // One step of UpArrow with acceleration 10 shows a motion amount of 0.1; three more steps
        // reach the 0.25 clamp.
        Assert.Equal(0.1f, wheel.motionVectorRenderer.material.GetFloat(motion), 4);
        Host.Step(3);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));
        Input.Release("UpArrow");
        Input.Press("DownArrow");
        Host.Step(8);
        // Holding DownArrow for 8 steps reverses the motion to the -0.25 clamp.
        Assert.Equal(-0.25f, wheel.motionVectorRenderer.material.GetFloat(motion));
    }
}
