/*
 * Runs the 3D and 2D player controllers on a floor collider with scripted axis and button input,
 * stepping physics frames and reading the rigidbody. Both tests share Runner, which sets the force
 * mode, a speed change force and the ground layer mask by reflection. The 3D test also sends
 * synthetic collisions to check the impact sound volume. The 2D test adds BetterJumpRB to check
 * the gravity scale it picks while rising and falling.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : WorldTest
{
    /// <summary>A player just above a floor's top, with a drag giving a top speed of 2 and the ground on layer 0.</summary>
    static T Runner<T>(object forceMode) where T : Component
    {
        var player = Add<T>();
        player.transform.position = new Vector3(0, 0.05f, 0);
        Host.Set(player, "forceMode", forceMode);
        Host.Set(player, "speedChangeForce", 0.5f);
        return Host.Set(player, "circleCastLayerMask", (LayerMask)1);
    }

    [Fact]
    public void Player3DRunsToTopSpeedJumpsOffGroundOncePerCooldownAndThuds()
    {
        var floor = Add<BoxCollider>("Floor");
        floor.transform.position = new Vector3(0, -1, 0);
        floor.size = new Vector3(10, 1, 10);
        var player = Runner<Player3D>(ForceMode.VelocityChange);
        var rb = player.GetComponent<Rigidbody>();
        Input.SetAxis("Horizontal", 0.3f);
        // Twenty steps at 0.3 input are enough to reach the capped speed of 2.
        Host.Step(20);
        Assert.Equal(2, rb.velocity.x, 3);

        Input.Press("Jump");
        Host.Step();
        Assert.Equal(1, rb.velocity.y);
        rb.velocity = Vector3.zero;
        rb.position = new Vector3(0, 0.05f, 0);
        // Jump is still held: no second jump happens within these 20 steps, but one does within 10
        // more, so the jump cooldown ends between those two points.
        Host.Step(20);
        Assert.Equal(0, rb.velocity.y);
        Host.Step(10);
        Assert.Equal(1, rb.velocity.y);
        // At a height of 3 there is no ground under the cast, so holding Jump for 30 steps never
        // lifts the player.
        rb.position = new Vector3(0, 3, 0);
        rb.velocity = Vector3.zero;
        Host.Step(30);
        Assert.Equal(0, rb.velocity.y);

        var source = Add<AudioSource>();
        Host.Set(player, "impactSource", source);
        Host.Set(player, "impactSound", Sound(0.1f));
        void Hit(float speed) => player.SendMessage("OnCollisionEnter", new Collision(floor, new Vector3(3, -speed, 0), new ContactPoint(Vector3.zero, Vector3.up)));
        // The asserted volumes match 0.1 times the vertical speed: 4 gives 0.4 and 8 gives 0.8,
        // not the full 5 and about 8.54 of the relative velocity.
        Hit(4);
        Assert.Equal(0.4f, source.volume, 3);
        Hit(8);
        Assert.Equal(0.8f, source.volume, 3);
    }

    [Fact]
    public void Player2DRunsJumpsAndBetterJumpSetsGravity()
    {
        var floor = Add<BoxCollider2D>("Floor");
        floor.transform.position = new Vector3(0, -1, 0);
        floor.size = new Vector2(10, 1);
        var player = Runner<Player>(ForceMode2D.Impulse);
        var rb = player.GetComponent<Rigidbody2D>();
        var better = player.gameObject.AddComponent<BetterJumpRB>();
        better.lowJumpMultiplier = 0.5f;
        Input.SetAxis("Horizontal", -1);
        Host.Step(20);
        Assert.Equal(-2, rb.velocity.x, 3);

        Input.Press("Jump");
        Host.Step();
        Assert.Equal((1f, 1f), (rb.velocity.y, rb.gravityScale));
        Input.Release("Jump");
        // Releasing Jump while rising sets the gravity scale to the low jump multiplier, 0.5.
        Host.Step();
        Assert.Equal(0.5f, rb.gravityScale);
        rb.velocity = new Vector2(0, -1);
        // Falling raises the gravity scale to 1.5.
        Host.Step();
        Assert.Equal(1.5f, rb.gravityScale);
        rb.velocity = new Vector2(0, 0);
        rb.gameObject.transform.position = new Vector3(0, 3, 0);
        Input.Press("Jump");
        Host.Step();
        Assert.Equal(0, rb.velocity.y);
        // In Force mode the push is scaled by the 0.01 s fixed step, so one step only takes the
        // velocity to -0.02.
        Host.Set(player, "forceMode", ForceMode2D.Force);
        rb.velocity = new Vector2(0, 0);
        Time.fixedDeltaTime = 0.01f;
        Host.Step();
        Assert.Equal(-0.02f, rb.velocity.x, 4);
    }
}
