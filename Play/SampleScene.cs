/*
 * Builds the one scene the host plays: Load passes Build to Engine.LoadScene, which clears the
 * last scene first. Build names the layers, then makes each object through Create, whose
 * GameObject registers with Engine when constructed; Player, Shot, Flag and Goal add each kind's
 * parts, and Set fills private fields. AddComponent awakes a script on an active object at once,
 * so fields set after it are ready by Start, on the first Engine.Step, but not by Awake. Shot and
 * bubble objects are made inactive before their scripts are added, so those scripts never awake
 * and Engine.Live skips them.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// What the scene, its prefabs, the input actions asset and the tag and layer settings would hold, built as plain
/// objects with the fields that the scripts read set as the serializer would. Art is blank: named clips, plain colours.
/// </summary>
public static class SampleScene
{
    public static void Load()
    {
        Engine.LoadScene(Build);
    }

    private static void Build()
    {
        // LayerMask.GetMask looks these names up by index in this array, and the host's status
        // reads layers 6 and 8 as frozen and burning.
        Engine.layers[6] = "Ice Bubble";
        Engine.layers[7] = "shots";
        Engine.layers[8] = "Fire Bubble";
        Engine.layers[9] = "Ground";
        Engine.layers[10] = "players";

        // Size 8 on a 720-pixel-high screen makes a pixel 16/720 units, so the view spans y -4 to
        // 12 and x about -14.2 to 14.2.
        GameObject camera = Create("Main Camera", 0f, 4f, "MainCamera");
        // localPosition is a field here, so z is set in place.
        camera.transform.localPosition.z = -10f;
        camera.AddComponent<Camera>().orthographicSize = 8f;
        // With no Rigidbody2D this is a static solid; the 1-unit-high box centred at y -0.5 puts
        // its top at y 0.
        GameObject ground = Create("Ground", 0f, -0.5f);
        ground.layer = 9;
        ground.AddComponent<BoxCollider2D>().size = new Vector2(60f, 1f);

        GameObject[] weapons = { Shot("Fire"), Shot("Water"), Shot("Ice") };
        Transform[] spawns = { Create("Spawn 1", -8f, 1f).transform, Create("Spawn 2", 8f, 1f).transform };
        GameObject[] players = { Player(1, spawns[0], weapons), Player(2, spawns[1], weapons) };
        GameObject[] flags = { Flag(1, -14f), Flag(2, 14f) };
        Goal(1, -11f);
        Goal(2, 11f);

        GameObject bubble = Create("Bubble", 0f, 0f);
        bubble.SetActive(false);
        bubble.AddComponent<SpriteRenderer>();
        bubble.AddComponent<CircleCollider2D>();
        // Negative gravity makes the bubble rise: velocity.y grows by 9.81 × 0.005 ≈ 0.049 each
        // second.
        bubble.AddComponent<Rigidbody2D>().gravityScale = -0.005f;
        GameObject sprite = Create("Bubble Sprite", 0f, 0f);
        // Parenting keeps localPosition, so Create's world (0, 0) becomes a zero offset and the
        // child sits on its parent; the fire point and pause overlay are made the same way.
        sprite.transform.parent = bubble.transform;
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        bubble.AddComponent<BubbleScript>().sprite = sprite;
        GameObject spawner = Create("Bubble Spawner", 0f, 4f);
        spawner.transform.localScale = new Vector3(16f, 1f, 1f);
        BubbleSpawnScript spawn = spawner.AddComponent<BubbleSpawnScript>();
        spawn.bubble = bubble;
        spawn.spawnInterval = 1f;

        GameObject manager = Create("Game Manager", 0f, 0f);
        manager.AddComponent<AudioSource>();
        GameManagerScript game = manager.AddComponent<GameManagerScript>();
        GameObject victoryUI = Create("Victory UI", 0f, 0f);
        victoryUI.AddComponent<TextMeshProUGUI>();
        victoryUI.AddComponent<WinnerTextScript>();
        Set(game, "spawns", spawns);
        Set(game, "players", players);
        Set(game, "flags", flags);
        Set(game, "victoryUI", victoryUI);
        Set(game, "victorySound", Clip("victory"));

        GameObject pause = Create("Pause Menu", 0f, 0f);
        GameObject overlay = Create("Pause Overlay", 0f, 0f);
        overlay.transform.parent = pause.transform;
        Set(pause.AddComponent<PauseMenu>(), "_pauseMenu", overlay);
    }

    private static GameObject Player(int number, Transform spawn, GameObject[] weapons)
    {
        // At spawn y 1 the 1 by 2 box has its bottom at y 0, level with the ground's top, so the
        // player starts standing.
        GameObject player = Create("Player " + number, spawn.position.x, spawn.position.y, "Player" + number);
        player.layer = 10;
        player.AddComponent<Rigidbody2D>().gravityScale = 2f;
        player.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        PlayerInput input = player.AddComponent<PlayerInput>();
        // The host's commands index these five names; any other name throws KeyNotFoundException.
        input.actions = new InputActionAsset("Move", "Jump", "Aim", "OnShoot", "Switch");
        input.currentControlScheme = number == 1 ? "Keyboard&Mouse" : "Player Gamepad";
        if (number == 1)
        {
            // The mouse starts at the middle of the screen.
            input.actions["Aim"].SetValue(new Vector2(640f, 360f));
        }
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.moveSpeed = 5f;
        controller.jumpForce = 10f;
        Set(controller, "spawn", spawn);

        GameObject firePoint = Create("Fire Point " + number, 0f, 0f);
        firePoint.transform.parent = player.transform;
        firePoint.AddComponent<FireTransformScript>();
        ShootingScript shooting = player.AddComponent<ShootingScript>();
        Set(shooting, "bulletPrefab", weapons[0]);
        Set(shooting, "firePoint", firePoint.transform);
        Set(shooting, "Weapons", weapons);
        Set(shooting, "sounds", new[] { Clip("single"), Clip("shotgun"), Clip("scatterbomb") });
        return player;
    }

    private static GameObject Shot(string tag)
    {
        GameObject shot = Create(tag + " Shot", 0f, 0f, tag);
        shot.SetActive(false);
        shot.layer = 7;
        shot.AddComponent<Rigidbody2D>().gravityScale = 0f;
        // Physics2D treats this radius as a 0.3 by 0.3 box.
        shot.AddComponent<CircleCollider2D>().radius = 0.15f;
        shot.AddComponent<SpriteRenderer>();
        shot.AddComponent<BulletScript>();
        return shot;
    }

    private static GameObject Flag(int number, float x)
    {
        // Each flag and goal carries its own player's tag; the flag's spawn point is made at the
        // same place.
        GameObject flag = Create("Flag " + number, x, 1f, "Player" + number);
        Trigger(flag, new Vector2(0.5f, 1.5f));
        flag.AddComponent<AudioSource>();
        FlagScript script = flag.AddComponent<FlagScript>();
        Set(script, "flagSpawn", Create("Flag Spawn " + number, x, 1f).transform);
        Set(script, "sample", Clip("flag captured"));
        return flag;
    }

    private static void Goal(int number, float x)
    {
        GameObject goal = Create("Goal " + number, x, 1.5f, "Player" + number);
        // A 1 by 3 trigger centred at y 1.5 spans y 0 to 3.
        Trigger(goal, new Vector2(1f, 3f));
        goal.AddComponent<GoalScript>();
    }

    private static void Trigger(GameObject obj, Vector2 size)
    {
        BoxCollider2D collider = obj.AddComponent<BoxCollider2D>();
        collider.size = size;
        collider.isTrigger = true;
    }

    private static GameObject Create(string name, float x, float y, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0f);
        return obj;
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    // The serializer sets private fields marked SerializeField.
    private static void Set(object target, string name, object value)
    {
        // Only non-public instance fields are found, not private ones inherited from a base class;
        // for a name that is not found, GetField returns null and the call fails.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
