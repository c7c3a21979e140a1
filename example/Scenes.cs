// The scenes the scripts load, built in code from the game's own components as the host's part of
// the Unity player (scenes are not files here). The start and the tests load them through Host.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the four scenes the host can load. Each builder creates only the objects and fields that
/// the game's scripts look up, and private fields are filled by name through Host.Set.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Build indices run from 0 to 3. The load and menufree scenes share one builder, so both
        // give the same runner scene.
        Host.RegisterScene("Menu", 0, BuildMenu);
        Host.RegisterScene("f1", 1, BuildLevel);
        Host.RegisterScene("load", 2, BuildRunner);
        Host.RegisterScene("menufree", 3, BuildRunner);
    }

    /// <summary>
    /// Creates a named GameObject and returns its T, reusing a component the object already has, so
    /// Add&lt;Transform&gt; gives the built-in Transform rather than a second one. The position is
    /// in world space because it is set after parenting: a child placed at (10, 0, -5) sits there
    /// whatever its parent's position.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.position = position;
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    static Camera MainCamera()
    {
        // Sits at z -10 and carries the MainCamera tag, which Camera.main looks for; Click depends
        // on that lookup.
        var camera = Add<Camera>("Main Camera", null, new Vector3(0, 0, -10));
        camera.gameObject.tag = "MainCamera";
        return camera;
    }

    /// <summary>
    /// Makes count textures named frame 0 up to frame count minus one; for example, Frames(3) gives
    /// frame 0, frame 1 and frame 2.
    /// </summary>
    static Texture[] Frames(int count) => Enumerable.Range(0, count).Select(n => new Texture { name = "frame " + n }).ToArray();

    public static Collider Trigger(string name, string tag, Transform parent = null)
    {
        // A tagged box collider marked as a trigger. No position is given, so it sits at the world
        // origin unless moved later.
        var trigger = Add<BoxCollider>(name, parent);
        trigger.isTrigger = true;
        trigger.gameObject.tag = tag;
        return trigger;
    }

    public static void BuildMenu()
    {
        var camera = MainCamera();
        Add<Lean.LeanTouch>("LeanTouch");

        // The canvas sits at (400, 300) and its child action bar at world (400, 40). The bar gets
        // a CanvasGroup and is handed to MainMenu below.
        var actionbar = Add<RectTransform>("PlayerActionbar", Add<Transform>("Canvas", null, new Vector3(400, 300, 0)), new Vector3(400, 40, 0));
        actionbar.gameObject.AddComponent<CanvasGroup>();

        var levels = Database.instance.LevelConfigs;
        // Makes one scenario node per level config, named after it, each 10 units further along x.
        // For n = 2 the camera spot is (20, 0, -10) and the opening path runs from (20, 0, -5) to
        // (20, 0, 0).
        for (int n = 0; n < levels.Count; n++)
        {
            var node = Add<ScenarioNode>(levels[n].name);
            node.LevelConfig = levels[n];
            node.CameraPosition = Add<Transform>("Camera position", node.transform, new Vector3(n * 10, 0, -10));
            node.OpeningScenarioPath = new[] { Add<Transform>("Path A", node.transform, new Vector3(n * 10, 0, -5)), Add<Transform>("Path B", node.transform, new Vector3(n * 10, 0, 0)) };
            // The single ToEnable object is the finished mark that ShowMenu reads through
            // activeSelf.
            node.ToEnable = new[] { new GameObject("Finished mark") };
            node.ToEnable[0].transform.SetParent(node.transform, false);
        }

        // After the nodes, so that their Start loads each level's progress before MainMenu sums it.
        var menu = Add<MainMenu>("MainMenu");
        // Private MainMenu fields are filled by name: the camera, the action bar, and a two-point
        // credits tour at (5, 5, -10) and (15, 5, -10).
        Host.Set(menu, "targetCamera", camera);
        Host.Set(menu, "playerActionbar", actionbar);
        Host.Set(menu, "creditsTour", new[] { Add<Transform>("Credits A", null, new Vector3(5, 5, -10)), Add<Transform>("Credits B", null, new Vector3(15, 5, -10)) });

        // ConfigUI's parent object is its own GameObject.
        var config = Add<ConfigUI>("ConfigUI");
        Host.Set(config, "parentConfigUI", config.gameObject);
    }

    public static void BuildLevel()
    {
        var levels = Database.instance.LevelConfigs;
        var checkpoints = new Checkpoint[levels.Count];
        // Makes one checkpoint per level config, 30 units apart along z. For n = 1 the checkpoint
        // is at z 30 and the Respawn-tagged point at (0, 1, 30). The door's mesh and closed point
        // are at (0, 0, 50), with the opened point 6 units higher at (0, 6, 50).
        for (int n = 0; n < levels.Count; n++)
        {
            var checkpoint = Add<Checkpoint>("Checkpoint " + (n + 1), null, new Vector3(0, 0, n * 30));
            checkpoint.targetGameObject = checkpoint.gameObject;
            checkpoint.levelConfig = levels[n];
            checkpoint.respawn = Add<Transform>("Respawn", checkpoint.transform, new Vector3(0, 1, n * 30));
            checkpoint.respawn.gameObject.tag = "Respawn";
            // The activator and deactivator get no position, so both are at the world origin
            // whatever the checkpoint's z. Each gets a Trigger3D.
            checkpoint.activator = Trigger("Activator", "Untagged", checkpoint.transform).gameObject.AddComponent<Trigger3D>();
            checkpoint.deactivator = Trigger("Deactivator", "Untagged", checkpoint.transform).gameObject.AddComponent<Trigger3D>();
            checkpoint.door = Add<Door>("Door", checkpoint.transform);
            Host.Set(checkpoint.door, "doorTransform", Add<Transform>("Door mesh", checkpoint.door.transform, new Vector3(0, 0, n * 30 + 20)));
            Host.Set(checkpoint.door, "closedPosition", Add<Transform>("Closed", checkpoint.door.transform, new Vector3(0, 0, n * 30 + 20)));
            Host.Set(checkpoint.door, "openedPosition", Add<Transform>("Opened", checkpoint.door.transform, new Vector3(0, 6, n * 30 + 20)));
            checkpoints[n] = checkpoint;
            // Each checkpoint links to the next one; the last is never given a next checkpoint
            // here.
            if (n > 0)
            {
                checkpoints[n - 1].nextCheckpoint = checkpoint;
            }
        }
        // SceneMaster receives the checkpoints in level order.
        Add<SceneMaster>("SceneMaster").Checkpoints = checkpoints;

        Add<GameManager>("GameManager");
        // The ground is 100 by 1 by 200, centred at y -0.5, so its top face lies at y 0.
        Add<BoxCollider>("Ground", null, new Vector3(0, -0.5f, 0)).size = new Vector3(100, 1, 200);
        // The kill zone is a trigger tagged Kill at the origin, and PlayLevel finds it by name.
        Trigger("Kill zone", "Kill");

        // The ball is tagged Player, and a KeyboardController is added beside it; PlayLevel drives
        // the ball with the arrow keys and Space.
        var ball = Add<Ball>("Ball");
        ball.gameObject.tag = "Player";
        ball.GroundRaycastMask = LayerMask.NameToLayer("Everything");
        Add<KeyboardController>("KeyboardController");

        // The bonus sits at (2, 3, 10). The Extra time Text and the parent object are wired into
        // InGameUI's private fields.
        Add<BonusTime>("Bonus time", null, new Vector3(2, 3, 10));
        var ui = Add<InGameUI>("InGameUI");
        var extraTime = Add<Text>("Extra time", ui.transform);
        Host.Set(ui, "m_ExtraTimeText", extraTime);
        Host.Set(ui, "parentInGameUI", ui.gameObject);
    }

    public static void BuildRunner()
    {
        var camera = MainCamera();

        var sound = Add<SoundController>("SoundController");
        // Each clip is named after its field without Sound, so coinHitSound gives coinHit.
        foreach (var clip in new[] { "clickSound", "singleJumpSound", "attack1Sound", "weaponThrowSound", "coinHitSound", "pickUpSound" })
        {
            Host.Set(sound, clip, new AudioClip { name = clip.Replace("Sound", string.Empty) });
        }

        // The time scale is 1.5, with one house and one enemy prefab; PlayRunner counts their
        // spawned copies by name prefix.
        var controller = Add<GameController>("GameController");
        controller.TimeScale = 1.5f;
        controller.Houses = new[] { Host.Asset(new GameObject("House")) };
        controller.Enemies = new[] { Host.Asset(new GameObject("Enemy")) };

        var ui = Add<InGameUI0>("InGameUI");
        ui.mainCam = camera;
        var textures = Frames(3);
        // InGameUI0's public fields are filled by reflection.
        var fields = typeof(InGameUI0).GetFields();
        var buttons = new[] { "ResumeBtn", "HomeBtn", "RetryBtn", "JumpBtn", "kunaiBtn", "shurikenBtn", "SwordBtn", "PauseBtn" };
        // Places eight buttons in a row at y -4, 1.5 units apart starting from x -6, so PauseBtn,
        // the eighth, is at x 4.5. Each button is stored in the field named after it plus Render,
        // matched ignoring case. A button is skipped when no such field exists.
        for (int n = 0; n < buttons.Length; n++)
        {
            var button = Add<MeshRenderer>(buttons[n], ui.transform, new Vector3(-6 + n * 1.5f, -4, 0));
            button.gameObject.AddComponent<BoxCollider>();
            fields.FirstOrDefault(f => string.Equals(f.Name, buttons[n] + "Render", StringComparison.OrdinalIgnoreCase))?.SetValue(ui, button);
        }
        // The other public fields are filled by type. Each TextMesh field gets a new child named
        // after the field, and every Texture[] field shares the same three frames. A GameObject or
        // Transform field takes the child of the same name, ignoring case (such as a button
        // above), or else a new child.
        foreach (var field in fields)
        {
            if (field.FieldType == typeof(TextMesh))
            {
                field.SetValue(ui, Add<TextMesh>(field.Name, ui.transform));
            }
            else if (field.FieldType == typeof(Texture[]))
            {
                field.SetValue(ui, textures);
            }
            else if (field.FieldType == typeof(GameObject) || field.FieldType == typeof(Transform))
            {
                var part = ui.transform.Cast<Transform>().FirstOrDefault(t => string.Equals(t.name, field.Name, StringComparison.OrdinalIgnoreCase)) ?? Add<Transform>(field.Name, ui.transform);
                field.SetValue(ui, field.FieldType == typeof(Transform) ? (object)part : part.gameObject);
            }
        }
        // Both menus start hidden; PlayRunner later reads the score board's activeSelf to see it
        // appear.
        ui.ResumeMenu.SetActive(false);
        ui.scoreBoardMenu.SetActive(false);

        // The player stands at (-4, 0, 0) with a rigidbody, an audio source, a box collider and a
        // child named player.
        var player = Add<PlayerController>("Player", null, new Vector3(-4, 0, 0));
        player.gameObject.AddComponent<Rigidbody>();
        player.gameObject.AddComponent<AudioSource>();
        player.gameObject.AddComponent<BoxCollider>();
        Add<Transform>("player", player.transform);
        player.playerMaterial = new Material();
        // Run, jump and attack share one array of five frames, all played at speed 10.
        player.runTextures = player.jumpTexture = player.attackTexture = Frames(5);
        player.runAnimationSpeed = player.jumpAnimatedSpeed = 10;
        player.AttackAnimSpeed = 10;
        player.shootingTarget = Add<Transform>("Shooting target", player.transform);
        // The shuriken, kunai and dead effect prefabs go through Host.Asset; PlayRunner counts
        // thrown kunai by the name Kunai(Clone).
        player.shuriken = Host.Asset(new GameObject("Shuriken", typeof(MeshRenderer)));
        player.kunai = Host.Asset(new GameObject("Kunai"));
        player.deadEffect = Host.Asset(new GameObject("Dead effect"));

        // The ground collider is at y -1, and PlayRunner finds it by name to send landings.
        Add<BoxCollider>("groundCollider", null, new Vector3(0, -1, 0));
    }

    /// <summary>
    /// Maps a world point to screen pixels for an orthographic camera, dropping z. With
    /// orthographicSize 5 and aspect 1.6 the half width is 8. A button at (4.5, -4), seen from a
    /// camera at x 0 and y 0, then lands at 0.78125 of Screen.width and 0.1 of Screen.height.
    /// </summary>
    public static Vector3 ScreenPoint(Camera camera, Vector3 world)
    {
        float height = camera.orthographicSize, width = height * camera.aspect;
        var offset = world - camera.transform.position;
        return new Vector3((offset.x / width + 1) / 2 * Screen.width, (offset.y / height + 1) / 2 * Screen.height, 0);
    }

    public static void Click(string button)
    {
        // Points the mouse at the named object's screen position, holds the left button for one
        // frame, then releases it for another.
        var camera = Camera.main;
        Host.MoveMouse(ScreenPoint(camera, GameObject.Find(button).transform.position));
        Host.Press(KeyCode.Mouse0);
        Host.Step();
        Host.Release(KeyCode.Mouse0);
        Host.Step();
    }

    public static void Drag(float dx)
    {
        // Presses at (900, 500) for one frame, then moves dx pixels sideways while still held for
        // a second frame, then releases. The release is left for the caller's next frame. A dx of
        // -200 ends at (700, 500).
        Host.MoveMouse(new Vector3(900, 500, 0));
        Host.Press(KeyCode.Mouse0);
        Host.Step();
        Host.MoveMouse(new Vector3(900 + dx, 500, 0));
        Host.Step();
        Host.Release(KeyCode.Mouse0);
    }
}
