using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The host's part that Unity's physics and input play: in each frame's physics step it holds bodies on the floor and reports
// contacts and triggers with SendMessage; clicks and keys are set as Unity's input would set them.
public static class Host
{
    public const float tileRest = 5, groundRest = 5.5f;
    static readonly HashSet<(Object, Object)> touching = new();

    public static void Clear() => touching.Clear();

    public static T[] All<T>() => Object.FindObjectsOfType<T>();

    public static void Run(float seconds) => Engine.Run(seconds, Contacts);

    // Runs frame by frame until done() holds, for at most the given time; tells whether it came.
    public static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float end = Time.time + seconds; !done(); Run(Time.deltaTime))
            if (Time.time >= end) return false;
        return true;
    }

    public static void Press(KeyCode key)
    {
        Input.keysDown.Add(key);
        Run(Time.deltaTime);
        Input.keysUp.Add(key);
        Run(Time.deltaTime);
    }

    public static void Point(GameObject target) => Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);

    // A click on an object (or on nothing): its mouse messages, the tile's click event, and the mouse button's release.
    public static void Click(GameObject target = null)
    {
        if (target != null)
        {
            Point(target);
            foreach (var message in new[] { "OnMouseDown", "OnMouseUp", "TileClick" }) target.SendMessage(message);
        }
        Input.mouseUp.Add(0);
        Run(Time.deltaTime);
    }

    public static bool Raised(Tileblock tile) => tile.transform.position.y > tileRest + 0.05f;

    static void Contacts()
    {
        var tiles = All<Tileblock>();
        foreach (var body in All<Rigidbody>().Where(b => !b.isKinematic)) Support(body, tiles);
        var enemies = All<MoveTo>().Where(e => e.GetComponent<Collider>() != null).ToArray();
        var stompers = All<SideStomper>();
        var walls = All<Collider>().Where(c => c.gameObject.CompareTag("BrakeWall")).ToArray();
        foreach (var wave in All<WaveRippler>())
            foreach (var tile in tiles) Touch(wave, tile, 0.5f + wave.transform.localScale.x / 2, true);
        foreach (var enemy in enemies)
        {
            foreach (var tile in tiles) Touch(tile, enemy, Raised(tile) ? 0.8f : -1, false);
            if (CharInteraction.Instance != null) Touch(enemy, CharInteraction.Instance, 1, false);
            foreach (var stomper in stompers) Touch(stomper, enemy, 1, false, true);
        }
        for (int i = 0; i < stompers.Length; i++)
        {
            foreach (var wall in walls) Touch(stompers[i], wall, 0.5f, true);
            for (int j = i + 1; j < stompers.Length; j++) Touch(stompers[i], stompers[j], 1, false);
        }
    }

    // Tiles rest on the floor object, everything else on the tiles.
    static void Support(Rigidbody body, Tileblock[] tiles)
    {
        var p = body.transform.position;
        bool tile = body.gameObject.CompareTag("Hexagon");
        var under = tile ? Scenes.floor : tiles.OrderBy(t => (t.transform.position - p).magnitude).FirstOrDefault()?.gameObject;
        float rest = tile ? tileRest : groundRest;
        if (p.y > rest || under == null) { touching.Remove((body, null)); return; }
        body.transform.position = new Vector3(p.x, rest, p.z);
        if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
        body.gameObject.SendMessage(touching.Add((body, null)) ? "OnCollisionEnter" : "OnCollisionStay", new Collision(under));
    }

    // Two objects touch while they are within reach of each other across the floor; a pushing body hands on its velocity.
    static void Touch(Component a, Component b, float reach, bool trigger, bool push = false)
    {
        var d = a.transform.position - b.transform.position;
        if (new Vector3(d.x, 0, d.z).magnitude > reach) { touching.Remove((a, b)); return; }
        bool enter = touching.Add((a, b));
        if (trigger)
        {
            if (!enter) return;
            a.gameObject.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            b.gameObject.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
            return;
        }
        if (enter && push) b.GetComponent<Rigidbody>().velocity += a.GetComponent<Rigidbody>().velocity;
        var message = enter ? "OnCollisionEnter" : "OnCollisionStay";
        a.gameObject.SendMessage(message, new Collision(b.gameObject));
        b.gameObject.SendMessage(message, new Collision(a.gameObject));
    }
}
