/*
 * Drives one scripted session. Scenes.Start builds and loads the splash. Each later step sets
 * input through Host or Input, advances 0.02 s frames with Run or RunUntil, and prints state read
 * back through All. The helpers query live objects on every call, so they see spawned and
 * destroyed objects at once. Later steps act on objects that earlier waits produced, so their
 * order matters; the waits' true or false results are not read.
 */
using System;
using System.Linq;
using UnityEngine;
using static Host;

// Plays a short session of the game with typed keys and clicks, printing what happens.
static void Say(string what) => Console.WriteLine($"[{Time.time:F2} s] {what}");
// Raised means more than 0.05 above the tile rest height of 5. The red count compares each tile's
// second material, its glow, exactly with pure red, using the renderer's own copies.
static string Tiles() => $"tiles raised: {All<Tileblock>().Count(Host.Raised)}, red: "
    + All<Tileblock>().Count(t => t.GetComponent<Renderer>().materials[1].GetColor("_EmissionColor") == Color.red);
// Nearest tile by straight 3D distance; First throws when no tile is live.
static GameObject TileAt(Vector3 p) => All<Tileblock>().OrderBy(t => (t.transform.position - p).magnitude).First().gameObject;
// Height above 5.5, where Host's Support holds every non-tile body: 0 means standing, and a body
// at y 6.3 gives 0.8.
static float Up(Component c) => c.transform.position.y - Host.groundRest;

Scenes.Start();
Say("scene 0: the splash");
Host.Run(0.1f);
// With no target, Click only marks mouse button 0 released for one frame.
Host.Click();
Host.Run(0.04f);
// Loading scene 1 kills every root object that is not kept, so true means the sound manager
// outlived the load.
Say($"a click: scene 1, the arena; the sound manager is kept: {All<SndManager>().Contains(SndManager.Instance)}");
var tiles = All<Tileblock>();
Say($"floor: {tiles.Length} tiles under \"{tiles[0].transform.parent.gameObject.name}\" in {tiles.Select(t => t.transform.position).Distinct().Count()} places, "
    + "rows at x " + string.Join(" ", tiles.Select(t => t.transform.position.x.ToString("F2")).Distinct()));
// 2 s is 100 frames of 0.02 s.
Host.Run(2);
Say($"released: {tiles.Count(t => !t.myRigidbody.isKinematic)} of {tiles.Length} tiles");
Host.RunUntil(() => All<CharInteraction>().Length > 0, 5);
var player = All<CharInteraction>()[0];
Say($"the player appears at {player.transform.position}; released: {tiles.Count(t => !t.myRigidbody.isKinematic)}");
Host.Run(0.1f);
Say($"it stands on the floor at {player.transform.position}");

// Axes and held buttons stay set until the script resets them; only key presses, key releases and
// mouse releases are cleared each frame.
Input.axes["Vertical"] = 1;
Host.Run(0.2f);
Say($"Vertical axis: the player walks to {player.transform.position}, walking {player.myAnim.GetBool("walking")}; "
    + $"SimpleMoveBox at {All<SimpleMoveBox>()[0].transform.position}, ForceJumpTest at {All<ForceJumpTest>()[0].transform.position}");
Input.axes["Vertical"] = 0;
Host.Run(0.1f);
Input.buttons.Add("Jump");
Host.Run(0.1f);
Input.buttons.Remove("Jump");
Host.Run(0.5f);
Say($"Jump: the player is {Up(player):F2} up, walking {player.myAnim.GetBool("walking")}");
Host.RunUntil(() => Up(player) <= 0, 2);
Say($"and back on the floor at {player.transform.position}");
Host.RunUntil(() => All<MoveTo>().Length > 0, 3);
Say($"enemies appear at {string.Join(", ", All<MoveTo>().Select(e => e.transform.position))}");

void Cast(string how)
{
    // Last gives the wave component found last, which belongs to the object created most recently.
    var wave = All<WaveRippler>().Last().transform;
    Say($"{how}: triggers {string.Join(",", player.myAnim.triggers)}; a wave at {wave.position}, facing {wave.forward}");
    Host.Run(0.4f);
    Say($"the wave is at {wave.position}, scale {wave.localScale}; {Tiles()}");
}
Host.Point(TileAt(new Vector3(6, 5, 7)));
Host.Run(0.5f);
Say($"the mouse points at (6, 7): the player faces {player.transform.forward}");
// Press holds the key down for one frame and releases it the next, so two frames pass.
Host.Press(KeyCode.LeftShift);
Cast("Left Shift");
Host.Press(KeyCode.Space);
Cast("Space");
var aim = TileAt(new Vector3(1, 5, 6));
Host.Point(aim);
Host.Run(0.5f);
Host.Click(aim);
Cast($"a click on the tile at {aim.transform.position}");
Host.RunUntil(() => All<WaveRippler>().Length == 0, 6);
Say($"the waves are gone; {Tiles()}");

// The floor-standing enemy farthest from the player: Last after an ascending sort.
var enemy = All<MoveTo>().Where(e => Up(e) < 0.1f).OrderBy(e => (e.transform.position - player.transform.position).magnitude).Last();
Host.Point(enemy.gameObject);
Host.Run(0.5f);
Host.Click(TileAt(enemy.transform.position));
Say($"a click on the tile under the enemy at {enemy.transform.position}");
Host.RunUntil(() => Up(enemy) > 0.3f, 3);
Say($"a raised tile launches it: it flies up at {enemy.GetComponent<Rigidbody>().velocity}");
Host.RunUntil(() => Up(enemy) <= 0, 3);
var landed = enemy.transform.position;
Host.Run(1);
Say($"it lands on a hexagon at {landed} and walks again, to {enemy.transform.position}");

// Waits up to 30 s, 1500 frames, for an explosion object to appear.
Host.RunUntil(() => All<DestroyParticle>().Length > 0, 30);
var boom = All<DestroyParticle>()[0];
Say($"an enemy touches the player: knocked back at {player.GetComponent<Rigidbody>().velocity}, an explosion at {boom.transform.position}");
// 0.32 s is 16 frames.
Host.Run(0.32f);
Say($"0.3 s after its start the explosion is gone: {!All<DestroyParticle>().Contains(boom)}");

var stomper = All<SideStomper>()[0];
// Waits for an enemy on the floor near the stompers' row at z 4, at x below 3, on the first
// stomper's side.
Host.RunUntil(() => All<MoveTo>().Any(e => MathF.Abs(e.transform.position.z - 4) < 0.4f && e.transform.position.x < 3 && Up(e) < 0.1f), 30);
Host.Click(stomper.gameObject);
Say($"a click on the stomper at {stomper.transform.position}: blasted {stomper.blasted}, moving at {stomper.GetComponent<Rigidbody>().velocity}");
Host.Click(stomper.gameObject);
Say($"a second click: still moving at {stomper.GetComponent<Rigidbody>().velocity}");
Host.RunUntil(() => All<MoveTo>().Any(e => e.smashed), 2);
enemy = All<MoveTo>().First(e => e.smashed);
Say($"it hits an enemy at {enemy.transform.position}: smashed, parts flying at "
    + string.Join(", ", enemy.transform.Cast<Transform>().Select(t => t.GetComponent<Rigidbody>().velocity)));
// The enemy variable still holds the destroyed component; its absence from the live list tells
// when it is gone.
Host.RunUntil(() => !All<MoveTo>().Contains(enemy), 3);
Say($"the smashed enemy is destroyed; enemies: {All<MoveTo>().Length}");
Host.Run(0.6f);
Say($"and replaced; enemies: {All<MoveTo>().Length}");
Host.RunUntil(() => !stomper.blasted, 5);
Say($"the stomper is stopped by its brake wall at {stomper.transform.position}: ready again {!stomper.blasted}");
// Waits until no enemy is within 1.5 of row z 4, so the second stomper's path is empty.
Host.RunUntil(() => !All<MoveTo>().Any(e => MathF.Abs(e.transform.position.z - 4) < 1.5f), 30);
// Index 1 is the stomper built second, at x 8 facing −x.
var other = All<SideStomper>()[1];
Host.Click(other.gameObject);
Host.RunUntil(() => other.retractActive, 3);
Say($"the other stomper, blasted, meets the first at {other.transform.position} and pulls back");
Host.RunUntil(() => !other.blasted, 5);
Say($"and is ready again at {other.transform.position}");

// First throws when no enemy stands on the floor.
enemy = All<MoveTo>().First(e => Up(e) < 0.1f);
var walk = enemy.transform.position;
Host.Click(enemy.gameObject);
Host.Run(0.3f);
Say($"a click on the enemy at {walk}: it flies up at {enemy.GetComponent<Rigidbody>().velocity} and stops walking, at {enemy.transform.position}");
Host.Press(KeyCode.R);
Say($"R: the player is back at {player.transform.position}");
