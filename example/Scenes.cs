/*
 * Builds the game's scenes from code. Start resets engine and host state, registers Splash and
 * Arena as build indexes 0 and 1, and loads index 0. Each builder makes objects, adds components
 * and sets their fields directly. Templates for tiles, the player, waves and enemies are made
 * inactive through Prefab, so they get no calls and only their copies act. The arena stores its
 * floor object in a static field that Host's Support reads as the ground under tiles.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The two scenes of the game, made in code with the game's components and plain values (scenes are engine data).
public static class Scenes
{
    /// <summary>
    /// Stays null until Arena runs; while it is null, Host's Support holds no tile up.
    /// </summary>
    public static GameObject floor;

    // Clears the engine, registers the scenes and loads the splash, as Unity does at start.
    public static void Start()
    {
        Engine.Clear();
        // Emptying the host's contact set keeps pairs from a previous run from turning a new
        // contact into a Stay instead of an Enter.
        Host.Clear();
        SceneManager.scenes = new Action[] { Splash, Arena };
        // LoadScene first kills every root object that is not kept, then runs the registered
        // builder.
        SceneManager.LoadScene(0);
    }

    static GameObject Make(string name, string tag = null, Vector3 position = default, Transform parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        // The parent is set first, so the position below is taken as a world position and
        // converted into the parent's space.
        g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }

    static GameObject Prefab(string name, string tag = null)
    {
        var g = Make(name, tag);
        // Inactive means not live: Engine frames skip it, AddComponent calls no Awake on it, and
        // its children are not live either.
        g.SetActive(false);
        return g;
    }

    static void Camera(Vector3 position)
    {
        var cam = Make("Main Camera", "MainCamera", position);
        // A 90° turn about x sends forward (0, 0, 1) to (0, −1, 0), so the camera looks straight
        // down; the arena camera at (3, 20, 3) looks down on the floor around (3, 3).
        cam.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        cam.AddComponent<Camera>();
    }

    static void Splash()
    {
        Camera(new Vector3(0, 1, -10));
        Make("Splash").AddComponent<Splash>();
        var snd = Make("SndManager").AddComponent<SndManager>();
        // Sources are children of the sound manager, so they go with it whenever it is killed or
        // kept.
        AudioSource Source(string name) => Make(name, null, default, snd.transform).AddComponent<AudioSource>();
        AudioClip Clip(string name, float length = 1) => new AudioClip { name = name, length = length };
        snd.bgSource = Source("bgSource");
        snd.sndsSource = Source("sndsSource");
        snd.explSource = Source("explSource");
        snd.frontWaveSnd = Clip("frontWave");
        snd.lineWaveSnd = Clip("lineWave");
        snd.radWaveSnd = Clip("radWave");
        snd.stomperSnd = Clip("stomper");
        snd.explSnd = Clip("explosion");
        snd.bgMusic = Clip("music", 60);
        snd.introSnd = Clip("intro", 2);
    }

    static void Arena()
    {
        Camera(new Vector3(3, 20, 3));
        // The floor sits at y 4.5, below the tiles' rest height of 5.
        floor = Make("Floor", "Floor", new Vector3(3, 4.5f, 3));
        var hex = Prefab("Hexagon", "Hexagon");
        hex.AddComponent<MeshCollider>();
        // Kinematic tiles ignore forces and gravity and are skipped by Host's Support; the script
        // counts a tile as released once this flag is off.
        hex.AddComponent<Rigidbody>().isKinematic = true;
        var glow = new Material();
        glow.SetColor("_EmissionColor", new Color(0, 0.5f, 1));
        // The glow is the second material; the script reads this slot's emission colour to count
        // red tiles.
        hex.AddComponent<Renderer>().sharedMaterials = new[] { new Material(), glow };
        var tile = hex.AddComponent<Tileblock>();
        tile.hexWidth = 1;
        tile.hexHeight = 1.19f;
        var grid = Make("GridBuilder").AddComponent<GridBuilder>();
        grid.hexTile = tile;
        grid.floorWidth = 8;
        grid.floorHeight = 8;
        grid.floorDropInterval = 0.25f;
        grid.dropTilesPerInterval = 4;
        grid.player = Player();
        var holder = Make("EnemiesHolder").AddComponent<EnemiesHolder>();
        holder.enemyMaxCnt = 4;
        // Spawn points sit at y 3.5, below the floor.
        holder.spawnPoints = new[] { Make("spawn", null, new Vector3(1, 3.5f, 6)), Make("spawn", null, new Vector3(5, 3.5f, 6)), Make("spawn", null, new Vector3(1, 3.5f, 1)) };
        holder.movePointHolder = Make("movePoints").transform;
        // Move points sit at y 5.5, the height where Host holds bodies on the tiles.
        foreach (var p in new[] { new Vector3(2, 5.5f, 4), new Vector3(5, 5.5f, 4), new Vector3(3, 5.5f, 1) }) Make("movePoint", null, p, holder.movePointHolder);
        holder.enemyPrefab = Enemy();
        // Yaw 90 turns forward to +x, so this stomper at x −2 faces across the floor; yaw −90
        // turns the one at x 8 to face −x.
        Stomper(-2, 90);
        Stomper(8, -90);
        Make("SimpleMoveBox", null, new Vector3(-5, 5.5f, -3)).AddComponent<SimpleMoveBox>().moveSpeed = 2;
        Make("ForceJumpTest", null, new Vector3(10, 5.5f, -3)).AddComponent<ForceJumpTest>();
    }

    static CharInteraction Player()
    {
        var p = Prefab("Player", "Player");
        p.AddComponent<Rigidbody>().mass = 3;
        p.AddComponent<CapsuleCollider>();
        p.AddComponent<CharacterControls>();
        var model = Make("model", null, default, p.transform);
        var anim = model.AddComponent<Animator>();
        model.AddComponent<AnimEvents>();
        // SetTrigger with one of these names sends BlastWave with 0, 1 or 2 to the model object,
        // which holds AnimEvents.
        anim.events["frontalWave"] = ("BlastWave", 0);
        anim.events["linearWave"] = ("BlastWave", 1);
        anim.events["radialWave"] = ("BlastWave", 2);
        var ch = p.AddComponent<CharInteraction>();
        ch.floorPieceTag = "Hexagon";
        ch.rayCastAimEnabled = true;
        ch.myAnim = anim;
        ch.frontalWave = Wave("frontalWave", false);
        ch.linearWave = Wave("linearWave", false);
        ch.radialWave = Wave("radialWave", true);
        p.AddComponent<LookAtMouse>().speed = 10;
        return ch;
    }

    // Frontal and linear waves move a child forward; the radial wave grows. The linear wave loses force, the radial gains it.
    static GameObject Wave(string name, bool radial)
    {
        var w = Prefab(name);
        w.AddComponent<KillWave>();
        // A radial wave keeps its rippler on the root; the others put it on a child named ripple,
        // which the mover carries forward.
        var body = radial ? w : Make("ripple", null, default, w.transform);
        var ripple = body.AddComponent<WaveRippler>();
        ripple.maxForce = radial ? 2 : 4;
        ripple.loseForce = name == "linearWave";
        ripple.deteiorationRate = 1;
        ripple.gainForce = radial;
        ripple.boostRate = 1;
        if (!radial) body.AddComponent<WaveMover>().waveSpeed = 5;
        else
        {
            var grow = w.AddComponent<RadialWave>();
            grow.expandSpeed = 2;
            grow.expandRate = 1;
        }
        return w;
    }

    static GameObject Enemy()
    {
        var e = Prefab("Enemy", "Enemy");
        e.AddComponent<Rigidbody>();
        e.AddComponent<CapsuleCollider>();
        // The explosion template is a separate root object, not a child of the enemy.
        var explosion = Prefab("explosion");
        explosion.AddComponent<DestroyParticle>();
        e.AddComponent<MoveTo>().partikli = explosion;
        e.AddComponent<EnemyForceTest>();
        foreach (var part in new[] { "head", "body", "legs" }) Make(part, null, default, e.transform);
        return e;
    }

    // A stomper at the floor's side, facing across it, with its brake wall behind it.
    static void Stomper(float x, float yaw)
    {
        var s = Make("SideStomper", "SideStomper", new Vector3(x, 5.5f, 4));
        s.transform.rotation = Quaternion.Euler(new Vector3(0, yaw, 0));
        // Without gravity the stomper keeps its height and only moves by the velocity it is given.
        s.AddComponent<Rigidbody>().useGravity = false;
        s.AddComponent<CapsuleCollider>();
        s.AddComponent<SideStomper>().blastForce = 8;
        // Backing one unit off the forward direction puts the wall at x −3 for the first stomper
        // and x 9 for the second; Host finds walls by this tag.
        Make("BrakeWall", "BrakeWall", s.transform.position - s.transform.forward).AddComponent<Collider>();
    }
}
