/*
 * Drives the example's scenes through the host to check each job end to end. Helpers build the
 * arena, wait for the player or an enemy, capture printed output and compare vectors. Each Fact
 * then sets input, runs frames and asserts on the objects that All finds. A frame is 0.02 s, so
 * every duration passed to Run is a count of frames: Run(0.04f) is two. Engine, Input and Time are
 * static and shared, so each test begins from Scenes.Start, either directly or through Arena.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

// The engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/jobs.md, through the example's scenes and the host's frames, input and contacts.
public class JobTests
{
    /// <summary>
    /// A tile counts as red when the emission colour of its renderer's second material is exactly
    /// Color.red. The first read of materials gives the renderer its own copies, so later reads see
    /// the same instances.
    /// </summary>
    static bool Red(Tileblock t) => t.GetComponent<Renderer>().materials[1].GetColor("_EmissionColor") == Color.red;
    /// <summary>
    /// Compares by distance within 0.01 rather than per component, so float drift from summed frame
    /// steps still passes.
    /// </summary>
    internal static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

    /// <summary>
    /// Puts a StringWriter in place of Console.Out while act runs, so the lines AudioSource and
    /// others print can be searched.
    /// </summary>
    internal static string Said(Action act)
    {
        var said = new StringWriter();
        var console = Console.Out;
        Console.SetOut(said);
        act();
        Console.SetOut(console);
        return said.ToString();
    }

    /// <summary>
    /// Two frames on the splash, one frame for a click on nothing (which the splash test shows
    /// loads the arena), then two frames more: five frames, 0.1 s, in all.
    /// </summary>
    internal static void Arena()
    {
        Scenes.Start();
        Host.Run(0.04f);
        Host.Click();
        Host.Run(0.04f);
    }

    // The arena with its player standing on the floor and facing the mouse.
    internal static CharInteraction Player()
    {
        Arena();
        // Waits up to 6 s for the player, which the floor test shows comes about 5 s after the
        // arena loads, then gives it one more second to settle.
        Host.RunUntil(() => All<CharInteraction>().Length > 0, 6);
        Host.Run(1);
        return CharInteraction.Instance;
    }

    internal static MoveTo Enemy()
    {
        // Enemies first come near seven seconds, so this waits up to 8 s and takes the first one
        // All returns. If none came, the index throws.
        Host.RunUntil(() => All<MoveTo>().Length > 0, 8);
        return All<MoveTo>()[0];
    }

    [Fact]
    public void SplashClickLoadsTheArenaAndKeepsTheMusicGoing()
    {
        Scenes.Start();
        Host.Run(0.1f);
        // Taken before the click, so the test can check that the same manager survives the scene
        // load.
        var snd = SndManager.Instance;
        Host.Click();
        Host.Run(0.04f);
        Assert.Empty(All<Splash>());
        Assert.Single(All<GridBuilder>());
        Assert.Contains(snd, All<SndManager>());
        Assert.Same(snd.bgMusic, snd.bgSource.clip);
        Assert.True(snd.bgSource.loop);
        // The looped music is delayed by the intro sound's length: it is not playing just after
        // the load, and it is playing once that much time has run.
        Assert.False(snd.bgSource.isPlaying);
        Host.Run(snd.introSnd.length);
        Assert.True(snd.bgSource.isPlaying);
    }

    [Fact]
    public void FloorIsBuiltInHexagonalRowsReleasedOverTimeAndThePlayerSpawns()
    {
        Arena();
        // The player's spawn time is measured from here, after Arena's five frames.
        var start = Time.time;
        var grid = All<GridBuilder>()[0];
        var tiles = All<Tileblock>();
        Assert.Equal(grid.floorWidth * grid.floorHeight, tiles.Length);
        Assert.All(tiles, t => Assert.Equal("floorTiles", t.transform.parent.gameObject.name));
        // Distinct positions show that no two tiles share a place.
        Assert.Equal(tiles.Length, tiles.Select(t => t.transform.position).Distinct().Count());
        var hex = grid.hexTile;
        // Rows are grouped by x rounded to three places, so float noise within a row does not
        // split it.
        var rows = tiles.GroupBy(t => MathF.Round(t.transform.position.x, 3)).OrderBy(r => r.Key).ToArray();
        Assert.Equal(grid.floorWidth, rows.Length);
        for (int r = 0; r < rows.Length; r++)
        {
            Assert.Equal(r * (hex.hexHeight - hex.hexWidth * MathF.Tan(60)), rows[r].Key, 3);
            // Even rows start at z = -0.5 and odd rows half a tile width further along. For
            // example, row 1 starts at -0.5 + hexWidth / 2.
            Assert.Equal(-0.5f + r % 2 * hex.hexWidth / 2, rows[r].Min(t => t.transform.position.z), 3);
        }
        // A little past one drop interval, exactly dropTilesPerInterval tiles have stopped being
        // kinematic.
        Host.Run(grid.floorDropInterval + 0.05f);
        Assert.Equal(grid.dropTilesPerInterval, tiles.Count(t => !t.myRigidbody.isKinematic));
        Host.Run(4.3f);
        Assert.All(tiles, t => Assert.False(t.myRigidbody.isKinematic));
        Host.RunUntil(() => All<CharInteraction>().Length > 0, 1);
        // The player appears between 4.95 and 5 s after start and is first seen at exactly (4, 3,
        // 1), the same point R returns it to.
        Assert.InRange(Time.time - start, 4.95f, 5);
        Assert.Equal(new Vector3(4, 3, 1), All<CharInteraction>()[0].transform.position);
    }

    [Fact]
    public void PlayerWalksJumpsAndIsPutBackByR()
    {
        var player = Player();
        var start = player.transform.position;
        Input.axes["Horizontal"] = 1;
        Host.Run(0.2f);
        Assert.True(player.transform.position.x > start.x + 1);
        Assert.True(player.myAnim.GetBool("walking"));
        // Input.axes is static, so the axis has to be set back to 0 or the player would keep
        // walking.
        Input.axes["Horizontal"] = 0;
        Host.Run(0.1f);
        Assert.False(player.myAnim.GetBool("walking"));
        Input.buttons.Add("Jump");
        Host.Run(0.1f);
        Input.buttons.Remove("Jump");
        // Jump is held for five frames. groundRest is the height at which Support holds non-tile
        // bodies, so 0.3 above it means the player is airborne.
        Assert.True(player.transform.position.y > Host.groundRest + 0.3f);
        Assert.True(Host.RunUntil(() => player.GetComponent<Rigidbody>().velocity.y < 0, 1));
        // R is pressed while falling. Press spends two frames, key down then key up, and the
        // player must be back at its spawn point.
        Host.Press(KeyCode.R);
        Assert.Equal(new Vector3(4, 3, 1), player.transform.position);
    }

    [Fact]
    public void KeysAndATileClickCastTheirWavesUnderThePlayer()
    {
        var player = Player();
        var snd = SndManager.Instance;
        // Every wave is expected 2 units below the player's centre.
        var under = player.transform.position - new Vector3(0, 2, 0);
        var facing = player.transform.forward;
        Host.Press(KeyCode.LeftShift);
        Host.Press(KeyCode.Space);
        Host.Click(All<Tileblock>()[0].gameObject);
        Assert.True(player.myAnim.triggers.SetEquals(new[] { "linearWave", "radialWave", "frontalWave" }));
        // LeftShift, Space and a tile click each cast one wave, and the three sounds must be
        // played in that order.
        Assert.Equal(new[] { snd.lineWaveSnd, snd.radWaveSnd, snd.frontWaveSnd }, snd.sndsSource.played);
        var waves = All<KillWave>();
        Assert.Equal(3, waves.Length);
        Assert.All(waves, w => Near(under, w.transform.position));
        // The first KillWave All returns must point the way the player faced before the casts.
        Near(facing, waves[0].transform.forward);
    }

    [Fact]
    public void WavesTravelAndGrowRaiseRedTilesThatLandAndVanish()
    {
        var player = Player();
        Host.Press(KeyCode.LeftShift);
        var mover = All<WaveMover>()[0].transform;
        var from = mover.position;
        Host.Run(0.2f);
        // After ten frames the mover's travel, normalised, must match the player's forward.
        Near(player.transform.forward, (mover.position - from) / (mover.position - from).magnitude);
        // Host.Raised takes a tile as raised when it is more than 0.05 above tileRest.
        var raised = All<Tileblock>().Where(Host.Raised).ToArray();
        Assert.NotEmpty(raised);
        Assert.All(raised, t => Assert.True(Red(t)));
        Host.Press(KeyCode.Space);
        var radial = All<RadialWave>()[0].transform;
        var scale = radial.localScale.x;
        // After 1.5 s the radial wave has grown and the raised tiles are no longer red. After 3.5
        // s more no KillWave is left.
        Host.Run(1.5f);
        Assert.True(radial.localScale.x > scale);
        Assert.All(raised, t => Assert.False(Red(t)));
        Host.Run(3.5f);
        Assert.Empty(All<KillWave>());
    }

    [Fact]
    public void EnemiesAppearAtSevenSecondsWalkAndAreReplaced()
    {
        Arena();
        var holder = All<EnemiesHolder>()[0];
        // After Arena's 0.1 s, the checks at 6.9 s and 7.1 s further on fall on either side of the
        // moment enemyStartCnt enemies appear.
        Host.Run(6.9f);
        Assert.Empty(All<MoveTo>());
        Host.Run(0.2f);
        var enemies = All<MoveTo>();
        Assert.Equal(holder.enemyStartCnt, enemies.Length);
        // Each enemy stands 2 units above one of the holder's spawn points.
        Assert.All(enemies, e => Assert.Contains(holder.spawnPoints, s => s.transform.position + new Vector3(0, 2, 0) == e.transform.position));
        var at = enemies.Select(e => e.transform.position).ToArray();
        // Waits up to 6 s for any enemy to leave its start position.
        Assert.True(Host.RunUntil(() => enemies.Any(e => !at.Contains(e.transform.position)), 6));
        enemies[0].DestroyEnemy();
        Host.Run(0.6f);
        // 0.6 s after one enemy is destroyed, the count is back to at least the start count and at
        // most one more.
        Assert.InRange(All<MoveTo>().Length, enemies.Length, enemies.Length + 1);
    }

    [Fact]
    public void EnemyTouchKnocksThePlayerBackWithAnExplosion()
    {
        var player = Player();
        var enemy = Enemy();
        var snd = SndManager.Instance;
        // The contact is sent at once, without waiting for Host's distance check.
        enemy.gameObject.SendMessage("OnCollisionEnter", new Collision(player.gameObject));
        var knock = player.GetComponent<Rigidbody>().velocity;
        // The knock-back must push the player along +z faster than 4 and upward faster than 1.
        Assert.True(knock.z > 4 && knock.y > 1);
        Assert.Same(snd.explSnd, snd.explSource.played.Last());
        // The newest DestroyParticle is the explosion. It lasts past 0.3 s and is gone two frames
        // later, while the enemy holds still until then and moves again within 1.5 s.
        var boom = All<DestroyParticle>().Last();
        var at = enemy.transform.position;
        Host.Run(0.3f);
        Assert.Contains(boom, All<DestroyParticle>());
        Assert.Equal(at, enemy.transform.position);
        Host.Run(0.04f);
        Assert.DoesNotContain(boom, All<DestroyParticle>());
        Assert.True(Host.RunUntil(() => enemy.transform.position != at, 1.5f));
    }

    [Fact]
    public void ClickedStomperSmashesAnEnemyPullsBackAndIsReadyAtItsWall()
    {
        Player();
        var enemy = Enemy();
        var stomper = All<SideStomper>()[0];
        Host.Click(stomper.gameObject);
        // The click must play the stomper sound. The smash is then sent to the enemy directly.
        Assert.Same(SndManager.Instance.stomperSnd, SndManager.Instance.sndsSource.played.Last());
        enemy.gameObject.SendMessage("OnCollisionEnter", new Collision(stomper.gameObject));
        Assert.True(enemy.smashed);
        // Every child of the smashed enemy carries a Rigidbody of mass 0.3.
        Assert.All(enemy.transform.Cast<Transform>(), t => Assert.Equal(0.3f, t.GetComponent<Rigidbody>().mass));
        Host.Run(0.4f);
        Assert.True(stomper.retractActive);
        Host.Run(1.7f);
        Assert.DoesNotContain(enemy, All<MoveTo>());
        // 0.4 s on, the stomper pulls back. After 1.7 s more the enemy is gone, and within 3 s
        // more the stomper is no longer blasted.
        Assert.True(Host.RunUntil(() => !stomper.blasted, 3));
    }

    [Fact]
    public void LaunchedEnemyFliesAndWalksAgainAfterLandingButAClickedOneStops()
    {
        Player();
        var enemy = Enemy();
        // Picks the tile nearest the enemy in full 3D distance, hits it with force 4 and reports
        // the enemy's contact to it directly.
        var tile = All<Tileblock>().OrderBy(t => (t.transform.position - enemy.transform.position).magnitude).First();
        tile.WaveHit(4);
        tile.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy.gameObject));
        Host.Run(0.1f);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.y > 4);
        // Reaching groundRest, where Support holds the enemy, means it has landed.
        Assert.True(Host.RunUntil(() => enemy.transform.position.y <= Host.groundRest, 3));
        var landed = enemy.transform.position;
        Assert.True(Host.RunUntil(() => enemy.transform.position != landed, 6));
        // The last MoveTo found, not necessarily the launched one. After OnMouseUp it must rise
        // with its x and z unchanged.
        var clicked = All<MoveTo>().Last();
        Host.Run(2);
        clicked.gameObject.SendMessage("OnMouseUp");
        var at = clicked.transform.position;
        Host.Run(0.5f);
        Assert.True(clicked.transform.position.y > at.y);
        Assert.Equal((at.x, at.z), (clicked.transform.position.x, clicked.transform.position.z));
    }

    [Fact]
    public void PlayerFacesTheMouseAndAClickOnAFloorPieceIsReported()
    {
        var player = Player();
        // Points the mouse at the farthest tile; after a second, the player's forward must match
        // the flat direction to that tile.
        var tile = All<Tileblock>().OrderBy(t => (t.transform.position - player.transform.position).magnitude).Last();
        Host.Point(tile.gameObject);
        Host.Run(1);
        var to = tile.transform.position - player.transform.position;
        to.y = 0;
        Near(to / to.magnitude, player.transform.forward);
        // A click on nothing, with the mouse still over that tile, must print text containing
        // "manibles".
        Assert.Contains("manibles", Said(() => Host.Click()));
    }

    [Fact]
    public void TestMoversMoveWithTheAxesAndForward()
    {
        Arena();
        var box = All<SimpleMoveBox>()[0];
        var jumper = All<ForceJumpTest>()[0].transform;
        var (boxAt, jumperAt) = (box.transform.position, jumper.position);
        Input.axes["Horizontal"] = -0.3f;
        Input.axes["Vertical"] = 1;
        Host.Run(1);
        // The expected box move uses -1 on x, not the axis's -0.3, times moveSpeed over one
        // second. The jumper moves 5 along its forward.
        Near(boxAt + new Vector3(-1, 0, 1) * box.moveSpeed, box.transform.position);
        Near(jumperAt + jumper.forward * 5, jumper.position);
    }
}
