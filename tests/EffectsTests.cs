/*
 * Exercises effect and helper components inside the stepped test world from WorldTest: the credits
 * sequence and clapping machine, spawned sound objects and music, impact sounds chosen by
 * collision speed, an ellipse drawn by a line renderer, an image effect's passes, a caching
 * material factory, and the grid helper functions. Each test builds objects with Add, fills public
 * fields directly and private ones through Host.Set, advances frames with Host.Step, and then
 * asserts on recorded results such as AudioSource.plays or Host.screen.passes.
 */
using System;
using ProGrids;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;
using Object = UnityEngine.Object;

public class EffectsTests : WorldTest
{
    /// <summary>
    /// The 0.001 tolerance absorbs float rounding from the trigonometry and interpolation under
    /// test, and the message prints both vectors when the check fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " ~ " + actual);

    [Fact]
    public void CreditsFreeTheBodiesRollOnceAndTheMachineClaps()
    {
        var credits = Add<Ragdoll>();
        (credits.face, credits.rigidbodies, credits.creditsObject) = (Add<Rigidbody>(), new[] { Add<Rigidbody>() }, Add<Transform>("Credits"));
        (credits.endPoint, credits.moveTime, credits.applause, credits.applauseTime) = (Vector3.up * 10, 1, new GameObject("Applause"), 0.5f);
        credits.endSong = Add<AudioSource>();
        // Applause starts inactive, so the later activeSelf check can only pass if the credits
        // switched it on.
        credits.applause.SetActive(false);
        // The bodies start kinematic and fully frozen, so the assertion after the trigger shows
        // that the trigger released them.
        credits.rigidbodies[0].isKinematic = credits.face.isKinematic = true;
        credits.rigidbodies[0].constraints = RigidbodyConstraints.FreezeAll;
        var hand = Add<SphereCollider>("Hand");
        hand.tag = "Player Hand";
        // The credits are started by sending a collider tagged "Player Hand" into the trigger.
        credits.SendMessage("OnTriggerEnter", hand);
        Assert.Equal((RigidbodyConstraints.None, false, false), (credits.rigidbodies[0].constraints, credits.rigidbodies[0].isKinematic, credits.face.isKinematic));
        // After 26 steps the applause is showing and the end song has played once.
        Host.Step(26);
        Assert.Equal((true, 1), (credits.applause.activeSelf, credits.endSong.plays));
        // Forty more steps reach the end of the one-second move, and the song's play count stays
        // at 1, so it is not restarted.
        Host.Step(40);
        Assert.Equal((Vector3.up * 10, 1), (credits.creditsObject.position, credits.endSong.plays));

        var machine = Add<ClappyMachine>();
        (machine.audioSource, machine.clap, machine.waitMax) = (Add<AudioSource>(), Sound(), 0.1f);
        // With waitMax at 0.1, a first clap falls within 52 steps and a second follows within 5
        // more.
        Host.Step(52);
        Assert.Equal(1, machine.audioSource.plays);
        Host.Step(5);
        Assert.Equal(2, machine.audioSource.plays);
        // Turning clapping off stops further claps, and the play count holds at 2.
        machine.clapping = false;
        Host.Step(20);
        Assert.Equal(2, machine.audioSource.plays);
    }

    [Fact]
    public void SoundEffectsSpawnAnObjectThatPlaysAndGoesAndMusicPlays()
    {
        var manager = Add<AudioManager>();
        var prefab = Host.Prefab("Sound Object");
        // Host.Set returns its target, so the inner call wires the prefab's source and then the
        // same SoundObject becomes sfxPrefab.
        Host.Set(manager, "sfxPrefab", Host.Set(prefab.AddComponent<SoundObject>(), "source", prefab.AddComponent<AudioSource>()));
        Host.Step();
        var effect = Host.Set(Host.Set(Sound(0.5f), "minPitch", 0.8f), "maxPitch", 1.2f);
        manager.PlaySoundEffect(effect, new Vector3(1, 2, 3));
        var played = Object.FindObjectOfType<SoundObject>().GetComponent<AudioSource>();
        // The prefab's own source still has zero plays, so the sound came from a spawned copy
        // placed at the requested point.
        Assert.Equal((new Vector3(1, 2, 3), 1, 0.5f, 0), (played.transform.position, played.plays, played.volume, prefab.GetComponent<AudioSource>().plays));
        Assert.InRange(played.pitch, 0.8f, 1.2f);
        Assert.Equal("Clip", played.clip.name);
        // The wait is scaled by the random pitch: the object must still exist one step before 50 /
        // pitch steps and be gone two steps later.
        Host.Step((int)(50 / played.pitch) - 1);
        Assert.False(played == null);
        Host.Step(2);
        Assert.True(played == null);

        var track = ScriptableObject.CreateInstance<MusicTrack>();
        (track.clip, track.volume, track.loop, track.delay) = (AudioClip.Create("Song", 10, 1, 10, false), 0.7f, true, 100);
        manager.PlayMusicTrack(track);
        var music = manager.GetComponent<AudioSource>();
        Assert.Equal((track.clip, 0.7f, true, 100ul, 1), (music.clip, music.volume, music.loop, music.delay, music.plays));
    }

    [Fact]
    public void ImpactsPickTheHighMediumOrLowSoundOrNone()
    {
        var impact = Add<SoundPhysicsObject>();
        var source = impact.gameObject.AddComponent<AudioSource>();
        (impact.lowImpactSound, impact.lowImpactVel, impact.mediumImpactSound, impact.mediumImpactVel, impact.highImpactSound, impact.highImpactVel) = (Sound(0.1f), 1, Sound(0.1f), 3, Sound(0.1f), 6);
        Host.Step();
        // The speeds fall below low, between low and medium, between medium and high, and above
        // high; 0.5 must select no clip at all.
        foreach (var (speed, sound) in new[] { (0.5f, null), (2f, impact.lowImpactSound), (4f, impact.mediumImpactSound), (8f, impact.highImpactSound) })
        {
            // The clip is cleared on each pass so that a clip left over from the last collision
            // cannot satisfy the check.
            source.clip = null;
            impact.SendMessage("OnCollisionEnter", new Collision(null, new Vector3(0, speed, 0)));
            Assert.Same(sound?.AudioClip, source.clip);
        }
        Assert.Equal(0.8f, source.volume, 4);
    }

    [Fact]
    public void CircleLaysItsPointsOnTheEllipseFromTwentyDegrees()
    {
        var circle = Add<Circle>();
        var line = circle.gameObject.AddComponent<LineRenderer>();
        (circle.segments, circle.xradius, circle.yradius) = (4, 2, 1);
        Host.Step();
        // Five positions for four segments: the extra point repeats the first and closes the
        // ellipse, and the points stay in local space.
        Assert.Equal((5, false), (line.positionCount, line.useWorldSpace));
        float a = 20 * Mathf.Deg2Rad, b = 110 * Mathf.Deg2Rad;
        // x uses sine scaled by xradius 2, and y uses cosine scaled by yradius 1.
        Near(new Vector3(2 * Mathf.Sin(a), Mathf.Cos(a), 0), line.GetPosition(0));
        Near(new Vector3(2 * Mathf.Sin(b), Mathf.Cos(b), 0), line.GetPosition(1));
        Near(line.GetPosition(0), line.GetPosition(4));
    }

    [Fact]
    public void ImageEffectPassesTheFrameThroughItsMaterialAndReleasesTextures()
    {
        var effect = Add<Camera>().gameObject.AddComponent<ImageEffect>();
        (effect.EffectMaterial, effect.Iterations) = (new Material(null), 3);
        Host.Step();
        // Three iterations send the frame through the same material three times, and no temporary
        // render texture is left in use.
        Assert.Equal(new[] { effect.EffectMaterial, effect.EffectMaterial, effect.EffectMaterial }, Host.screen.passes);
        Assert.Equal(0, RenderTexture.inUse);
        // Zero iterations give no material passes, and still leave nothing in use.
        effect.Iterations = 0;
        Host.Step();
        Assert.Empty(Host.screen.passes);
        Assert.Equal(0, RenderTexture.inUse);
    }

    [Fact]
    public void MaterialFactoryMakesOneNamedMaterialAShaderAndDisposesThem()
    {
        Host.AddShader("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        // The material's name is "PostFX - " followed by the last path segment of the shader name,
        // and DontSave keeps it out of saved scenes.
        Assert.Equal(("PostFX - Bloom", HideFlags.DontSave, "Hidden/Post FX/Bloom"), (bloom.name, bloom.hideFlags, bloom.shader.name));
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        // A shader that has not been registered throws ArgumentException; once it is registered,
        // the same name works.
        Assert.Throws<ArgumentException>(() => factory.Get("Fog"));
        Host.AddShader("Fog");
        Assert.Equal("PostFX - Fog", factory.Get("Fog").name);
        // Dispose destroys the cached materials after a step, and a later Get builds a new
        // material instead of returning the destroyed one.
        factory.Dispose();
        Host.Step();
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }

    [Fact]
    public void GridHelpersMaskSnapSumFindAndCull()
    {
        var v = new Vector3(1, 2, 3);
        // InverseAxisMask zeroes the named axis and AxisMask keeps only that axis, with negative
        // axes acting like their positive ones; None leaves the vector unchanged.
        Assert.Equal(new Vector3(0, 2, 3), pg_Enum.InverseAxisMask(v, Axis.NegX));
        Assert.Equal(new Vector3(1, 0, 3), pg_Enum.InverseAxisMask(v, Axis.Y));
        Assert.Equal(new Vector3(0, 2, 0), pg_Enum.AxisMask(v, Axis.NegY));
        Assert.Equal(new Vector3(0, 0, 3), pg_Enum.AxisMask(v, Axis.NegZ));
        Assert.Equal(v, pg_Enum.AxisMask(v, Axis.None));
        // An unknown unit such as 99 falls back to 1.
        Assert.Equal((0.3048f, 0.9144f, 1f), (pg_Enum.SnapUnitValue(SnapUnit.Foot), pg_Enum.SnapUnitValue(SnapUnit.Yard), pg_Enum.SnapUnitValue((SnapUnit)99)));
        Assert.Equal(6, v.Sum());
        var cam = Add<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        Assert.Equal((true, false), (new[] { cam.transform }.Contains(cam.transform), new Transform[0].Contains(cam.transform)));
        // Seen from z = -10, the origin is in view, z = -20 lies behind the camera, and x = 100
        // lies outside the side planes.
        Assert.Equal((true, false, false), (cam.InFrustum(Vector3.zero), cam.InFrustum(new Vector3(0, 0, -20)), cam.InFrustum(new Vector3(100, 0, 0))));
    }
}
