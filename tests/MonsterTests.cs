using CoverShooter;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    public MonsterTests() { Engine.Reset(); }

    [Fact]
    public void ShotMonsterChasesTheShooterThenDiesAndIsCountedOnce()
    {
        Random.InitState(1);
        Scenes.Ground();
        GameObject player = Scenes.Player(new Vector3(0, 0, 20));
        Enemy monster = Scenes.Monster(Vector3.zero, AIStates.walk, new Vector3(-10, 0, 0), new Vector3(-10, 0, -10));
        GameOverEvent level = Scenes.Level(null, monster);
        Engine.Run(0.5f);
        CharacterHealth health = monster.GetComponent<CharacterHealth>();

        health.Deal(30, player.transform);
        float before = Vector3.Distance(monster.transform.position, player.transform.position);
        Engine.Run(1);
        Assert.Equal(AIStates.run, monster.aiState);
        Assert.True(Vector3.Distance(monster.transform.position, player.transform.position) < before - 3);

        health.Deal(100, player.transform);
        Assert.Equal(AIStates.dead, monster.aiState);
        Assert.False(monster.isAlive);
        Assert.All(monster.GetComponentsInChildren<Collider>(true), c => Assert.False(c.enabled));
        Assert.Equal(1, level.enemyCounter);
        health.Deal(30, player.transform);
        Engine.Run(0.5f);
        Assert.Equal(1, level.enemyCounter);
    }
}
