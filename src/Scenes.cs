// The game's start builds in code what the Unity editor's scenes and prefabs held:
// the three scenes of the build settings and the Resources that the scripts load.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register must run before any scene loads: it fills the resource table that Resources.Load reads
/// and the scene table that SceneManager.LoadScene opens, and the Play constructor in the tests
/// calls it in that order.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Prefab returns the tagged child, so HazardRotateandDestroy goes on the "Hazard" child
        // while HazardBehaviour goes on the registered "HazardParent". The tests measure flight on
        // the hazard's parent, so the parent is the part that moves.
        Prefab("HazardParent", "Hazard", "HazardTag", new Color32(115, 26, 26, 255)).AddComponent<HazardRotateandDestroy>()
            .transform.parent.gameObject.AddComponent<HazardBehaviour>();
        Prefab("PickUpParent", "PickUp", "PickUpTag", new Color32(62, 101, 25, 255)).AddComponent<PickUpBehaviour>();
        // Blank placeholders for the player's materials.
        foreach (var name in new[] { "PlayerMat", "PlayerWithShield", "PlayerWithShield2" })
            Engine.RegisterResource(name, new Material { name = name });
        // Scene 0 holds nothing but the start button; clicking it in the tests leads to scene 1.
        Engine.RegisterScene(0, () => Clickable("StartButton"));
        Engine.RegisterScene(1, Game);
        Engine.RegisterScene(2, GameOver);
    }

    static void Game()
    {
        var paths = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            // Path1-3 is the far row, left to right; Path7-9 the near row.
            paths[i] = new GameObject("Path" + (i + 1));
            // Index i gives column i % 3 and row i / 3, so i = 0 lands at (-1.5, 0, 1.5), i = 4 at
            // the origin and i = 8 at (1.5, 0, -1.5); the player starts on index 4, the centre.
            paths[i].transform.position = new Vector3((i % 3 - 1) * 1.5f, 0, (1 - i / 3) * 1.5f);
            paths[i].AddComponent<Renderer>().material = new Material { name = "Path" };
        }
        var player = new GameObject("Player");
        // This works only because Register has already stored "PlayerMat"; otherwise the cast
        // yields null.
        player.AddComponent<Renderer>().material = Resources.Load("PlayerMat") as Material;
        player.AddComponent<BoxCollider>();
        var playerBehaviour = player.AddComponent<PlayerBehaviour>();

        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>().backgroundColor = new Color32(215, 217, 216, 255);
        var gameController = camera.AddComponent<GameController>();
        var puController = camera.AddComponent<PUController>();
        // These assignments set the links between objects that would otherwise have no reference
        // to each other.
        playerBehaviour.gcCameraShake = gameController;
        puController.player = player;
        for (int i = 0; i < 9; i++)
            typeof(PUController).GetField("path" + (i + 1)).SetValue(puController, paths[i]);

        // Three spawners beyond each side, then a kill zone beyond them. A hazard's heading is
        // +x turned by its spawner's yaw, which points it across the grid.
        Vector3[] outwards = { Vector3.left, Vector3.right, new Vector3(0, 0, 1), Vector3.back };
        float[] yaws = { 0, 180, 90, -90 };
        for (int side = 0; side < 4; side++)
        {
            var outward = outwards[side];
            // Swapping x and z gives the direction along the side: for Vector3.left this is (0, 0,
            // -1), and for the forward side it is (1, 0, 0).
            var along = new Vector3(outward.z, 0, outward.x);
            for (int k = 0; k < 3; k++)
            {
                // Numbers run 1 to 3 on the left, 4 to 6 on the right, 7 to 9 forward and 10 to 12
                // back, matching fields objS1 to objS12.
                int number = side * 3 + k + 1;
                var spawner = new GameObject("ObjectSpawner" + number);
                // For side 0 and k = 0, the position is (-4.5, 0, 0) + (0, 0, -1) * -1.5 + (0,
                // 0.45, 0) = (-4.5, 0.45, 1.5). That spawner lines up with the far row, three grid
                // steps beyond the left edge.
                spawner.transform.position = outward * 4.5f + along * ((k - 1) * 1.5f) + Vector3.up * 0.45f;
                spawner.transform.rotation = Quaternion.Euler(0, yaws[side], 0);
                typeof(GameController).GetField("objS" + number).SetValue(gameController, spawner.transform);
            }
            var killZone = new GameObject("KillZone") { tag = "KillZoneTag" };
            killZone.transform.position = outward * 6 + Vector3.up * 0.45f;
            // The box is 14 long along its side and 1 thick, so it spans -7 to 7 across.
            // BoxCollider.Overlaps compares half sizes, so this covers every lane at the 6-unit
            // line.
            killZone.AddComponent<BoxCollider>().size = new Vector3(outward.x == 0 ? 14 : 1, 1, outward.z == 0 ? 14 : 1);
        }

        // Blank placeholder clips.
        new GameObject("AudioManager").AddComponent<AudioManager>().sounds = new[] { "Theme", "PickUpSound", "Hit", "PowerUp" }
            .Select(name => new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, loop = name == "Theme" })
            .ToArray();
        gameController.scoreText = Text("ScoreText");
        puController.toolTip = Text("ToolTip");
        // The tooltip stays inactive until a script shows it.
        puController.toolTip.gameObject.SetActive(false);
        new GameObject("FlareHolder").AddComponent<RotateFlareHolder>();
    }

    static void GameOver()
    {
        // The same Text helper makes the two fields that ReplayScript fills in as "Best: …" and
        // "This round: …".
        var replay = new GameObject("GameOver").AddComponent<ReplayScript>();
        replay.highScore = Text("HighScore");
        replay.roundScore = Text("RoundScore");
        Clickable("ReplayButton");
    }

    /// <summary>
    /// The parent is registered under its own name and the child is returned, so callers put
    /// components on the tagged, coloured object.
    /// </summary>
    static GameObject Prefab(string name, string childName, string tag, Color32 colour)
    {
        var parent = new GameObject(name);
        var child = new GameObject(childName) { tag = tag };
        child.transform.parent = parent.transform;
        // When the renderer is copied, Renderer.CopyTo gives each copy its own Material.
        // Recolouring one copy therefore leaves the other copies and this one unchanged.
        child.AddComponent<Renderer>().material = new Material { name = childName, color = colour };
        child.AddComponent<BoxCollider>();
        Engine.RegisterResource(name, parent);
        return child;
    }

    /// <summary>
    /// The text starts unset until a script writes it.
    /// </summary>
    static Text Text(string name) => new GameObject(name).AddComponent<Text>();

    static void Clickable(string name)
    {
        var button = new GameObject(name);
        button.AddComponent<Button>();
        button.AddComponent<MenuScript>();
    }
}
