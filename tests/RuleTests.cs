/*
 * Checks the narrower rules the job tests lean on, reusing JobTests' Arena, Player, Enemy, Near
 * and Said, and sending messages directly wherever the timing of a contact matters.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;
using static JobTests;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void ForcedTileIgnoresASecondWaveUntilItLands()
    {
        Arena();
        Host.Run(4.5f);
        var tile = All<Tileblock>()[0];
        tile.WaveHit(3);
        tile.WaveHit(3);
        // Two hits of 3 in a row leave velocity.y at 3, not 6. tileForced then clears within 2 s,
        // once the tile lands.
        Assert.Equal(3, tile.myRigidbody.velocity.y, 3);
        Assert.True(Host.RunUntil(() => !tile.tileForced, 2));
    }

    [Fact]
    public void WaveForceFallsToNoLessThanZeroAndGrowsToNoMoreThanFour()
    {
        Player();
        Host.Press(KeyCode.LeftShift);
        Host.Press(KeyCode.Space);
        Host.Run(4.5f);
        var tiles = All<Tileblock>().Where(t => !t.tileForced).ToArray();
        var waves = All<WaveRippler>();
        for (int i = 0; i < 2; i++)
        {
            waves[i].gameObject.SendMessage("OnTriggerEnter", tiles[i].GetComponent<Collider>());
            // Unforced tiles are hit by hand through two WaveRipplers: the first must give upward
            // speed 0, the second 4.
            Assert.Equal(i * 4, tiles[i].myRigidbody.velocity.y, 3);
        }
    }

    [Fact]
    public void PlayerStandsStillForASecondAfterACast()
    {
        var player = Player();
        Host.Press(KeyCode.Space);
        var at = player.transform.position;
        Input.axes["Vertical"] = 1;
        Host.Run(0.8f);
        // With Vertical held, the player stays put for 0.8 s after the cast, then moves more than
        // 1 along z within 0.4 s more.
        Near(at, player.transform.position);
        Host.Run(0.4f);
        Assert.True(player.transform.position.z > at.z + 1);
    }

    [Fact]
    public void AClickThatHitsNoFloorPieceIsNotReported()
    {
        var player = Player();
        // The mouse goes over the player itself, then over screen point (0, 0). A bare mouse-up
        // for one frame must print nothing containing the text.
        foreach (var mouse in new[] { Camera.main.WorldToScreenPoint(player.transform.position), Vector3.zero })
        {
            Input.mousePosition = mouse;
            Assert.DoesNotContain("manibles", Said(() => { Input.mouseUp.Add(0); Host.Run(Time.deltaTime); }));
        }
    }

    [Fact]
    public void BlastedStomperIgnoresClicksPullsBackAtAWallOrAStomperAndIsReadyOnlyAtTheWallAgain()
    {
        Player();
        var stompers = All<SideStomper>();
        var stomper = stompers[0];
        var body = stomper.GetComponent<Rigidbody>();
        var wall = All<Collider>().First(c => c.gameObject.CompareTag("BrakeWall"));
        Host.Click(stomper.gameObject);
        Host.Click(stomper.gameObject);
        // Two clicks give a single blast, at forward times blastForce, with one sound.
        Near(stomper.transform.forward * stomper.blastForce, body.velocity);
        Assert.Single(SndManager.Instance.sndsSource.played);
        stomper.gameObject.SendMessage("OnTriggerEnter", wall);
        Assert.Equal(Vector3.zero, body.velocity);
        Host.Run(0.22f);
        Assert.True(stomper.blasted && stomper.retractActive);
        // The first wall trigger stops the body. Eleven frames later it pulls back at half the
        // blast force.
        Near(stomper.transform.forward * -stomper.blastForce / 2, body.velocity);
        stomper.gameObject.SendMessage("OnTriggerEnter", wall);
        // A wall trigger during the pull-back ends both states and makes the body kinematic.
        Assert.False(stomper.blasted || stomper.retractActive);
        Assert.True(body.isKinematic);
        Host.Click(stomper.gameObject);
        stomper.gameObject.SendMessage("OnCollisionEnter", new Collision(stompers[1].gameObject));
        // A hit on the other stomper also stops the blast and starts a pull-back.
        Assert.Equal(Vector3.zero, body.velocity);
        Host.Run(0.22f);
        Assert.True(stomper.retractActive);
    }

    [Fact]
    public void LaunchedEnemyIsNotLaunchedAgainWhileUp()
    {
        Player();
        var enemy = Enemy();
        enemy.ForceUp();
        Host.Run(0.1f);
        enemy.ForceUp();
        Host.Run(0.1f);
        // Two ForceUp calls 0.1 s apart must leave velocity.y within 3 to 6, a single launch.
        Assert.InRange(enemy.GetComponent<Rigidbody>().velocity.y, 3, 6);
    }

    [Fact]
    public void SpawnPointsAreAllUsedBeforeAnyAgainAndEnemiesNeverPassTheMaximum()
    {
        Player();
        var holder = All<EnemiesHolder>()[0];
        var first = Enemy();
        var used = All<MoveTo>().Select(e => e.transform.position).ToList();
        first.DestroyEnemy();
        Host.Run(0.32f);
        used.Add(All<MoveTo>().Last().transform.position);
        var points = holder.spawnPoints.Select(s => s.transform.position + new Vector3(0, 2, 0));
        // The start positions plus the replacement's position must be exactly the spawn points
        // raised by 2. Sorting both by x + 10z compares them as sets.
        Assert.Equal(points.OrderBy(p => p.x + 10 * p.z), used.OrderBy(p => p.x + 10 * p.z));
        int most = 0;
        for (int i = 0; i < 6; i++)
        {
            foreach (var e in All<MoveTo>()) e.DestroyEnemy();
            Host.Run(0.6f);
            most = Math.Max(most, All<MoveTo>().Length);
        }
        // Over six rounds of destroying every enemy and waiting 0.6 s, the largest count seen must
        // equal enemyMaxCnt.
        Assert.Equal(holder.enemyMaxCnt, most);
    }
}
