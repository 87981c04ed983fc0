/*
 * Drives the Enemy AI through patrol, sight, chase, fight, flinch, death, falling, call and
 * toxic-trigger cases against a single player. The constructor resets the Engine, seeds Random
 * with 1, lays ground and puts the player at z 20, so each test starts with the player 20 units
 * ahead of the origin. Watcher makes a staying monster with a 15-unit view radius, a 120-degree
 * view angle and 0.5 between attacks. Tests advance time with Engine.Step, Engine.Run or
 * Play.Frame and check aiState, positions, health and Engine.Log lines.
 */
using System.Collections.Generic;
using System.Linq;
using CoverShooter;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    readonly GameObject player;

    public MonsterTests()
    {
        Engine.Reset();
        Random.InitState(1);
        Scenes.Ground();
        player = Scenes.Player(new Vector3(0, 0, 20));
    }

    static Enemy Watcher(Vector3 position)
    {
        // Passing null to Scenes.Level registers the watcher without player ammo, and each watcher
        // gets its own call.
        Enemy e = Scenes.Monster(position, AIStates.stay);
        e.viewRadius = 15;
        e.viewAngle = 120;
        e.timeToNextAttack = 0.5f;
        Scenes.Level(null, e);
        return e;
    }

    /// <summary>
    /// Taking Components lets an Enemy be measured against a Transform directly.
    /// </summary>
    static float Distance(Component a, Component b) { return Vector3.Distance(a.transform.position, b.transform.position); }

    [Fact]
    public void ShotMonsterChasesTheShooterThenDiesAndIsCountedOnce()
    {
        Enemy monster = Scenes.Monster(Vector3.zero, AIStates.walk, new Vector3(-10, 0, 0), new Vector3(-10, 0, -10));
        GameOverEvent level = Scenes.Level(null, monster);
        Engine.Run(0.5f);
        CharacterHealth health = monster.GetComponent<CharacterHealth>();

        // A hit with a shooter switches the patrolling monster to run, closing more than 3 units
        // on the player within one second.
        health.Deal(30, player.transform);
        float before = Distance(monster, player.transform);
        Engine.Run(1);
        Assert.Equal(AIStates.run, monster.aiState);
        Assert.True(Distance(monster, player.transform) < before - 3);

        // The extra 100 damage kills it: state dead, isAlive false, and every collider, including
        // those on inactive children, disabled.
        health.Deal(100, player.transform);
        Assert.Equal(AIStates.dead, monster.aiState);
        Assert.False(monster.isAlive);
        Assert.All(monster.GetComponentsInChildren<Collider>(true), c => Assert.False(c.enabled));
        Assert.Equal(1, level.enemyCounter);
        // Hitting the corpse again must leave enemyCounter at 1, so a kill is counted once.
        health.Deal(30, player.transform);
        Engine.Run(0.5f);
        Assert.Equal(1, level.enemyCounter);
    }

    [Fact]
    public void PatrolLoopsItsWaypointsRestsAndRoars()
    {
        Enemy m = Scenes.Monster(Vector3.zero, AIStates.walk, new Vector3(6, 0, 0), new Vector3(6, 0, 6));
        Scenes.Level(null, m);
        Engine.Run(2.2f);
        // CurPoint advances to 1 and then wraps to 0, so the index loops over the two waypoints.
        Assert.Equal(1, m.CurPoint);
        Engine.Run(1);
        Assert.Equal(0, m.CurPoint);
        List<Vector3> path = new List<Vector3>();
        int roar = -1;
        // 2000 frames cover 40 seconds; roar keeps the frame of the first rawr.
        for (int i = 0; i < 2000; i++)
        {
            Play.Frame();
            path.Add(m.transform.position);
            if (roar < 0 && Engine.Log.Contains("sound rawr")) roar = i;
        }
        int longestRest = 0, rest = 0;
        // Positions 50 frames (one second) apart are compared; rest counts consecutive still
        // samples, so 4 to 7 bounds the longest pause in whole seconds.
        for (int i = 50; i < path.Count; i += 50) longestRest = System.Math.Max(longestRest, rest = Vector3.Distance(path[i], path[i - 50]) < 1e-3f ? rest + 1 : 0);
        Assert.InRange(longestRest, 4, 7);
        // The roar's clip lasts 1 s: the walker stands while it plays, then walks on.
        Assert.Equal(path[roar], path[roar + 45]);
        // 60 frames after the roar it has moved again.
        Assert.NotEqual(path[roar + 45], path[roar + 60]);
        Assert.Equal(AIStates.walk, m.aiState);
    }

    [Fact]
    public void MonsterSeesAPlayerInFrontButNotBehindAWallOrItselfAndChasesToFight()
    {
        player.transform.position = new Vector3(0, 0, 10);
        // With the player at z 10, m sees it straight ahead; walled at x 10 has the box at (5, 1,
        // 5) in its line of sight; turned at z 12 stands just past the player.
        Enemy m = Watcher(Vector3.zero), walled = Watcher(new Vector3(10, 0, 0)), turned = Watcher(new Vector3(0, 0, 12));
        Scenes.Make("Wall", new Vector3(5, 1, 5)).AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        Engine.Run(1.1f);
        Assert.Equal(AIStates.run, m.aiState);
        Assert.Contains("sound rawr", Engine.Log);
        // After 1.5 more seconds m has closed the 10 units and fights, while the other two never
        // left stay.
        Engine.Run(1.5f);
        Assert.Equal(new[] { AIStates.fight, AIStates.stay, AIStates.stay }, new[] { m.aiState, walled.aiState, turned.aiState });
    }

    [Fact]
    public void FightingMonsterHitsAStayingPlayerAgainAndChasesOneWhoLeaves()
    {
        player.transform.position = new Vector3(0, 0, 1);
        Enemy m = Watcher(Vector3.zero);
        Engine.Run(1.5f);
        // One hit leaves the player 1 unit away with 90 health.
        Assert.Equal(90, player.GetComponent<CharacterHealth>().Health);
        Assert.Equal(1, player.GetComponent<CharacterEffects>().Hits);
        Engine.Run(2);
        // Two more seconds, with 0.5 between attacks, must land at least one more hit.
        Assert.True(player.GetComponent<CharacterHealth>().Health <= 80);
        // At z 8 the player is out of striking range but within the 15-unit view radius, so the
        // monster chases again.
        player.transform.position = new Vector3(0, 0, 8);
        Engine.Run(1.2f);
        Assert.Equal(AIStates.run, m.aiState);
    }

    [Fact]
    public void AttackAnimSlidesBackUntilDead()
    {
        Enemy m = Watcher(Vector3.zero);
        Transform model = m.GetComponentInChildren<AttackAnim>().transform;
        model.localPosition = new Vector3(0, 0, 2);
        Engine.Run(1);
        // While alive the model slides from z 2 back to about 1 within one second, checked to two
        // decimals.
        Assert.Equal(1, model.localPosition.z, 2);
        m.GetComponent<CharacterHealth>().Deal(1000);
        model.localPosition = new Vector3(0, 0, 2);
        Engine.Run(1);
        // After death the offset set on the model is left untouched.
        Assert.Equal(2, model.localPosition.z);
    }

    [Fact]
    public void HitWithoutShooterDoesNotStartAChaseAndAFlinchEndsInOne()
    {
        Enemy m = Watcher(Vector3.zero);
        Engine.Step(0.02f);
        // Damage with no shooter transform must not start a chase.
        m.GetComponent<CharacterHealth>().Deal(10);
        Assert.Equal(AIStates.stay, m.aiState);
        int hits = 0;
        while (m.aiState != AIStates.get_hit && hits++ < 100) m.GetComponent<CharacterHealth>().Deal(0, player.transform);
        // Zero-damage hits from the player are repeated until one causes a flinch; it need not
        // follow every hit but must come within 60.
        Assert.InRange(hits, 1, 60);
        Engine.Run(0.6f);
        Assert.Equal(AIStates.get_hit, m.aiState);
        Engine.Run(0.2f);
        // The flinch lasts past 0.6 s and turns into a run by 0.8 s.
        Assert.Equal(AIStates.run, m.aiState);
    }

    [Fact]
    public void DeadMonsterWithCheckGroundFallsLandsAndFreezes()
    {
        Enemy m = Watcher(new Vector3(0, 5, 0));
        m.checkGround = true;
        Engine.Step(0.02f);
        m.GetComponent<CharacterHealth>().Deal(1000);
        // Killed 5 units up with checkGround set, it falls to the ground, becomes kinematic and
        // plays the drop sound.
        Engine.Run(2);
        Assert.InRange(m.transform.position.y, 0, 0.1f);
        Assert.True(m.GetComponent<Rigidbody>().isKinematic);
        Assert.Contains("sound drop", Engine.Log);
    }

    [Fact]
    public void FallingMonstersDropWhenThePlayerEntersOrWhenHit()
    {
        Enemy[] m = Enumerable.Range(0, 3).Select(i => Scenes.Monster(new Vector3(i * 5, 0, 0), AIStates.falling)).ToArray();
        for (int i = 0; i < 3; i++) m[i].pointOfFalling = Scenes.Make("Drop", new Vector3(i * 5, 10, 0)).transform;
        // m[1] is inactive, so the trigger must skip it and never set its fall.
        m[1].gameObject.SetActive(false);
        m[0].viewRadius = 50;
        m[0].viewAngle = 180;
        FallingEnemies trigger = Scenes.Trigger<FallingEnemies>("Falling", new Vector3(0, 1, 30), new Vector3(2, 2, 2));
        trigger.enemies = new[] { m[0], m[1] };
        Scenes.Level(null, m[0], m[2]);
        Engine.Run(1.5f);
        // Falling monsters wait at their drop point, 10 up, until something releases them.
        Assert.Equal(10, m[0].transform.position.y);
        player.GetComponent<EbuchiyOr>().BitchCall();
        // Entering the trigger at z 30 drops m[0]; m[2], outside the trigger, drops only because
        // the shooter-attributed hit below reaches it.
        player.transform.position = new Vector3(0, 0, 30);
        m[2].GetComponent<CharacterHealth>().Deal(5, player.transform);
        Engine.Run(3);
        foreach (Enemy e in new[] { m[0], m[2] })
        {
            Assert.True(e.transform.position.y < 0.5f);
            Assert.Equal(AIStates.run, e.aiState);
        }
        Assert.Contains("sound drop", Engine.Log);
        Assert.False(m[1].fall);
    }

    [Fact]
    public void CallBringsNearbyMonstersToThePlayerOncePerThreeSeconds()
    {
        player.transform.position = Vector3.zero;
        Enemy near = Scenes.Monster(new Vector3(10, 0, 0), AIStates.stay);
        Enemy staying = Scenes.Monster(new Vector3(-10, 0, 0), AIStates.stay);
        // stayCall keeps this monster in place when called.
        staying.stayCall = true;
        Enemy far = Scenes.Monster(new Vector3(40, 0, 0), AIStates.stay);
        Scenes.Level(null, near, staying, far);
        Engine.Step(0.02f);
        EbuchiyOr or = player.GetComponent<EbuchiyOr>();
        or.BitchCall();
        or.BitchCall();
        // Two calls in a row log the call sound once, since repeats within three seconds are
        // ignored.
        Assert.Single(Engine.Log, l => l.StartsWith("sound zov"));
        Assert.Equal(AIStates.bitchCall, near.aiState);
        Engine.Run(6);
        Assert.Equal(AIStates.stay, near.aiState);
        // Within six seconds near reaches the player and goes back to stay; staying and the
        // monster 40 away do not move.
        Assert.True(Distance(near, player.transform) < 1);
        Assert.Equal(-10, staying.transform.position.x);
        Assert.Equal(40, far.transform.position.x);
    }

    [Fact]
    public void HeldFireRoarsAfterOneToFourSecondsThenAgain()
    {
        Engine.Step(0.02f);
        Input.SetButton("Fire", true);
        Engine.Run(0.9f);
        // No roar in the first 0.9 s of held fire; the next 13 seconds must hold 2 to 12 of them.
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("sound or"));
        Engine.Run(13);
        Assert.InRange(Engine.Log.Count(l => l.StartsWith("sound or")), 2, 12);
    }

    [Fact]
    public void ToxicTriggerSendsItsMonsterRunningToTheLastWaypointOrPatrolling()
    {
        Enemy runner = Scenes.Monster(Vector3.zero, AIStates.stay, new Vector3(5, 0, 0), new Vector3(10, 0, 0));
        Enemy walker = Scenes.Monster(new Vector3(-5, 0, 0), AIStates.stay, new Vector3(-5, 0, 8));
        Scenes.Level(null, runner, walker);
        WalkInToxic run = Scenes.Trigger<WalkInToxic>("Run", new Vector3(0, 1, 20), new Vector3(2, 2, 2));
        run.enemy = runner;
        run.run = true;
        // All three triggers sit on the player at z 20, so each fires at once; the one without an
        // enemy must not fail.
        Scenes.Trigger<WalkInToxic>("Walk", new Vector3(0, 1, 20), new Vector3(2, 2, 2)).enemy = walker;
        Scenes.Trigger<WalkInToxic>("Empty", new Vector3(0, 1, 20), new Vector3(2, 2, 2));
        Engine.Run(4);
        Assert.Equal(AIStates.runLikeWalk, runner.aiState);
        Assert.Equal(AIStates.walk, walker.aiState);
        // The runner ends within 0.1 of its last waypoint at x 10 in runLikeWalk, while the walker
        // patrols.
        Assert.True(Vector3.Distance(runner.transform.position, new Vector3(10, 0, 0)) < 0.1f);
    }

    [Fact]
    public void ToxicWaterHurtsThePlayerEveryTenthAndMonstersEverySecond()
    {
        Enemy m = Scenes.Monster(new Vector3(0, 0, 40), AIStates.stay);
        Scenes.Level(null, m);
        CharacterHealth ph = player.GetComponent<CharacterHealth>(), mh = m.GetComponent<CharacterHealth>();
        Engine.Step(0.02f);
        ph.Health = ph.MaxHealth = 1000;
        Scenes.Trigger<WaterToxic>("Water", new Vector3(0, 0.5f, 20), new Vector3(1, 1, 1));
        // About one second in the water costs the player 120 to 200 of its 1000 health.
        Engine.Run(1.01f);
        Assert.InRange(ph.Health, 800, 880);
        player.transform.position = new Vector3(0, 0, 60);
        // Swapping places puts the monster in the water, where three seconds must leave it between
        // 20 and 60 health.
        m.transform.position = new Vector3(0, 0, 20);
        Engine.Run(3);
        Assert.InRange(mh.Health, 20, 60);
    }
}
