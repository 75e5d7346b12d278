/*
 * Checks level pieces inside the two-area world from LevelWorld: checkpoints and their lives, kill
 * zones with ragdoll and respawn, character unlocks, a clear-shot camera, objects that keep their
 * place between areas, trains, and the cutscene end. Most tests call StartLevel to load Area 1 and
 * run past the fade, then use Enter to fire trigger messages with the player's collider, step the
 * world, and inspect GameMaster fields, the active scene or GeneralSave. Two tests save to disk,
 * call ResetGame, and reload with GeneralSaveManager.LoadGeneral to show that the data reached the
 * file.
 */
using System.IO;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelPartsTests : LevelWorld
{
    [Fact]
    public void CheckpointBecomesActiveAndShowsItsTitleAndLives()
    {
        StartLevel();
        var checkpoint = MakeCheckpoint(3);
        var anim = checkpoint.GetComponent<Animation>();
        Enter(checkpoint, Player);
        Assert.Same(checkpoint, Checkpoint.active);
        // Activation plays "Checkpoint ON", shows the title, and writes the lives count into the
        // text.
        Assert.True(anim.IsPlaying("Checkpoint ON"));
        Assert.True(checkpoint.title.activeSelf);
        Assert.Equal("3", checkpoint.text.text);
        checkpoint.Close();
        Assert.True(anim.IsPlaying("Door Close"));
        checkpoint.Open();
        Assert.True(anim.IsPlaying("Door Open"));
        // Entering a second checkpoint deactivates the first: it plays "Checkpoint OFF" and hides
        // its title and lives text.
        Enter(MakeCheckpoint(2), Player);
        Assert.Equal((true, false, false, false), (anim.IsPlaying("Checkpoint OFF"), checkpoint.activated, checkpoint.title.activeSelf, checkpoint.text.gameObject.activeSelf));
    }

    [Fact]
    public void KilledPlayerBecomesARagdollThenRespawnsAtTheCheckpoint()
    {
        StartLevel();
        var checkpoint = MakeCheckpoint(3);
        // The checkpoint has z = 1, but the respawn is expected at z = 0.
        checkpoint.transform.position = new Vector3(2, 3, 1);
        Enter(checkpoint, Player);
        var zone = Add<KillZone>("Spikes");
        zone.inheritVelocity = Vector3.up * 5;
        var cam = Add<PlayerCamera>();
        cam.vcam = Add<CinemachineVirtualCamera>();
        var player = Player;
        player.GetComponent<Rigidbody>().velocity = Vector3.right;
        player.GetComponent<DeadRagdoll>().face.localPosition = Vector3.right;
        // Two kill zones are entered in the same frame, and afterwards Lives reads 1 and a single
        // ragdoll is found.
        Enter(zone, player);
        Enter(Add<KillZone>("Saw"), player);
        Host.Step();
        var ragdoll = Object.FindObjectOfType<DeadRagdoll>();
        Assert.True(player == null);
        Assert.Equal(1, checkpoint.Lives);
        // The ragdoll inherits the player's velocity (1, 0, 0) plus the zone's inheritVelocity (0,
        // 5, 0), giving (1, 5, 0).
        Assert.Equal(new Vector3(1, 5, 0), ragdoll.rb.velocity);
        Assert.Equal(Vector3.right, ragdoll.face.localPosition);
        // The face keeps its local offset but ends up under the ragdoll's root, not the destroyed
        // player's.
        Assert.Same(ragdoll.transform, ragdoll.face.root);
        Assert.Same(gm.deadCameraFollow, cam.vcam.Follow);
        // The zone stays inactive for a few steps after the kill and is active again after 5.
        Assert.False(zone.active);
        Host.Step(5);
        Assert.True(zone.active);
        Host.Step(46);
        Assert.True(ragdoll == null);
        Assert.Single(Object.FindObjectsOfType<Player3D>());
        // After 46 more steps the ragdoll is gone and exactly one player stands at the checkpoint
        // with z flattened to 0, followed by the camera.
        Assert.Equal(new Vector3(2, 3, 0), Player.transform.position);
        Assert.Same(Player.transform, cam.vcam.Follow);
    }

    [Fact]
    public void TheLastLifeLostLoadsTheLevelMenu()
    {
        StartLevel();
        Enter(MakeCheckpoint(1), Player);
        // With one life, a single death loads the level menu scene.
        Enter(Add<KillZone>(), Player);
        Host.Step(3);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void UnlockZoneUnlocksOnceAndShowsTheAlertForAWhile()
    {
        StartLevel();
        var zone = Host.Set(Add<UnlockZone>(), "characterName", "Bob");
        Enter(zone, Player);
        Assert.True(GeneralSave.IsCharacterUnlocked("Bob"));
        Assert.True(gm.unlockAlert.activeSelf);
        Assert.Equal("Bob", gm.unlockText.text);
        // The text is cleared, so an unchanged text after the second entry shows the zone does not
        // fire again.
        gm.unlockText.SetText("");
        Enter(zone, Player);
        Assert.Equal("", gm.unlockText.text);
        Host.Step(251);
        Assert.False(gm.unlockAlert.activeSelf);
    }

    [Fact]
    public void ClearShotFindsThePlayerSpawnedLater()
    {
        var clear = Add<PlayerCameraClear>();
        clear.vcam = Add<CinemachineClearShot>();
        Host.Step();
        // The player is instantiated after the camera component has started, so the camera must
        // pick it up on a later frame.
        var player = Object.Instantiate(library.prefabs[0].prefab);
        Host.Step();
        Assert.Same(player.transform, clear.vcam.Follow);
        Assert.Same(player.transform, clear.vcam.LookAt);
    }

    [Fact]
    public void ObjectsKeepTheirPlaceAcrossAreas()
    {
        // This replaces the test world's Area 1 with a single door plus a crate tagged "crate".
        Host.RegisterScene("Area 1", () => { Area(Vector3.zero); Add<TransformLevelData>("Crate").dataTag = "crate"; });
        StartLevel();
        Object.FindObjectOfType<TransformLevelData>().transform.position = new Vector3(3, 4, 0);
        gm.sceneLoader.LoadSceneByName("Area 2");
        Host.Step(3);
        gm.sceneLoader.LoadSceneByName("Area 1");
        Host.Step(3);
        Assert.Equal(new Vector3(3, 4, 0), Object.FindObjectOfType<TransformLevelData>().transform.position);
        // GetBool with default true stores that default, so the bools dictionary then holds
        // "lever".
        Assert.True(gm.ldc.GetBool("lever", true));
        Assert.True(gm.ldc.bools["lever"]);
    }

    [Fact]
    public void TrainsCrossOnTimeComeWhenCalledAndWaitLongerAfterADeath()
    {
        StartLevel();
        var train = gm.gameObject.AddComponent<TrainMaster>();
        train.trainObject = Add<Transform>("Train", gm);
        train.scenes = new[] { new TrainData { startPoint = -Vector3.right, endPoint = Vector3.right, frequency = 1, travelTime = 0.5f } };
        train.trainCountdown = 1;
        // The countdown of 1 runs out within 51 steps and the train starts passing.
        Host.Step(51);
        Assert.True(train.passingTrain);
        Host.Step(13);
        // Thirteen steps into the 0.5 travel time, the train is near the middle of its path from
        // -1 to 1.
        Assert.InRange(train.trainObject.position.x, -0.2f, 0.2f);
        // Once the camera is on the death cam, the train is hidden and the countdown is set to
        // about 3.
        gm.cameraFollow = GameMaster.CameraFollow.DEATHCAM;
        Host.Step(13);
        Assert.False(train.trainObject.gameObject.activeSelf);
        Assert.InRange(train.trainCountdown, 2.9f, 3.1f);
        var trigger = Add<TrainTrigger>();
        Host.Step();
        // Entering a TrainTrigger with the player calls a train at once.
        Enter(trigger, Player);
        Host.Step();
        Assert.True(train.passingTrain);
    }

    [Fact]
    public void CutsceneEndCompletesItAndLoadsTheSavedScene()
    {
        Host.RegisterScene("Menu", () => { });
        var cutscene = Add<CutsceneSceneLoader>();
        cutscene.sceneLoader = Add<SceneLoader>();
        cutscene.sceneLoader.savedSceneName = "Menu";
        cutscene.flag = new GameObject("Flag");
        cutscene.flag.SetActive(false);
        Host.Step();
        Assert.False(GeneralSave.IsLevelComplete("Cutscene"));
        cutscene.flag.SetActive(true);
        Host.Step(2);
        // Reaching the flag writes the general save file to the data path and loads the saved
        // scene name.
        Assert.True(File.Exists(dataPath + "/1-5ddata.unrv"));
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        ResetGame();
        GeneralSaveManager.LoadGeneral();
        Assert.True(GeneralSave.IsLevelComplete("Cutscene"));
    }
}
