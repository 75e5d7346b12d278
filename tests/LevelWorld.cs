using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A level of two area scenes joined by doors (the second also has an "End" door), its "Level Select" menu,
/// and a library with one character whose player and ragdoll prefabs carry a face and two hands.</summary>
public abstract class LevelWorld : WorldTest
{
    protected readonly LevelObject level = ScriptableObject.CreateInstance<LevelObject>();
    protected readonly PlayerLibrary library = ScriptableObject.CreateInstance<PlayerLibrary>();
    protected GameMaster gm;

    protected LevelWorld()
    {
        level.name = "Hospital";
        level.LevelMenu = "Level Select";
        level.areas = new[]
        {
            new LevelArea { scene = "Area 1", doors = new[] { new Door { linkedArea = "Area 2", doorID = 0 } } },
            new LevelArea { scene = "Area 2", doors = new[] { new Door { linkedArea = "Area 1", doorID = 0 }, new Door { linkedArea = "End" } } },
        };
        library.prefabs = new[] { new PlayerPrefabEntry { name = "A 'Normal' Person", prefab = Body("Player"), ragdollPrefab = Body("Ragdoll") } };
        library.prefabs[0].prefab.AddComponent<Player3D>();
        Host.RegisterScene("Level Select", () => { });
        Host.RegisterScene("Area 1", () => Area(new Vector3(-5, 0, 0)));
        Host.RegisterScene("Area 2", () => Area(new Vector3(5, 0, 0), new Vector3(9, 0, 0)));
    }

    static GameObject Body(string name)
    {
        var body = Host.Prefab(name);
        body.tag = "Player";
        body.AddComponent<SphereCollider>();
        var parts = body.AddComponent<DeadRagdoll>();
        parts.rb = body.AddComponent<Rigidbody>();
        parts.face = new GameObject("Face").transform;
        parts.handBack = new GameObject("Hand Back").transform;
        parts.handFront = new GameObject("Hand Front").transform;
        foreach (var part in new[] { parts.face, parts.handBack, parts.handFront }) part.SetParent(body.transform);
        return body;
    }

    /// <summary>An area scene: its copy of the level's GameMaster (with loader, carrier, timer and death target) and a door at each place.</summary>
    protected void Area(params Vector3[] doors)
    {
        var gm = Add<GameMaster>("GameMaster");
        gm.currentLevel = level;
        gm.pLibrary = library;
        gm.gameObject.AddComponent<LevelDataCarrier>();
        var loader = gm.gameObject.AddComponent<SceneLoader>();
        loader.gameMasterUI = true;
        loader.blackFade = Add<Image>("Fade", gm);
        loader.blackFade.gameObject.SetActive(false);
        gm.timerText = Add<TextMeshProUGUI>("Timer", gm);
        Host.Set(gm, "_deadCameraFollow", Add<Transform>("Death Target", gm).gameObject);
        gm.unlockText = Add<TextMeshProUGUI>("Unlock Text", gm);
        gm.unlockAlert = gm.unlockText.gameObject;
        gm.unlockAlert.SetActive(false);
        for (int i = 0; i < doors.Length; i++)
        {
            var door = Add<ScenePortal>("Door " + i);
            door.doorID = i;
            door.transform.position = doors[i];
            door.spawnPos = Vector3.up;
        }
    }

    protected static Player3D Player => Object.FindObjectOfType<Player3D>();

    /// <summary>Enters the first area as the level door does, and runs until the fade is over.</summary>
    protected void StartLevel()
    {
        Host.LoadScene("Area 1");
        gm = GameMaster.instance;
        Host.Step(3);
    }

    protected static Checkpoint MakeCheckpoint(int lives)
    {
        var checkpoint = Add<Checkpoint>("Checkpoint");
        var anim = checkpoint.gameObject.AddComponent<Animation>();
        foreach (var clip in new[] { "Checkpoint ON", "Checkpoint OFF", "Door Open", "Door Close" }) anim.AddClip(new AnimationClip(), clip);
        Host.Set(checkpoint, "anim", anim);
        checkpoint.text = Add<TextMeshPro>("Lives", checkpoint);
        checkpoint.title = new GameObject("Title");
        checkpoint.Lives = lives;
        return checkpoint;
    }

    protected static void Enter(Component zone, Component who) => zone.SendMessage("OnTriggerEnter", who.GetComponent<Collider>());
}
