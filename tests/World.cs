using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code, as a scene file would hold them.
/// </summary>
static class World
{
    public static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    public static T Box<T>(GameObject go, Vector3 size, bool trigger = false) where T : MonoBehaviour, new()
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go.AddComponent<T>();
    }

    public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    public static void Ground()
    {
        GameObject ground = Make("Ground", new Vector3(0, -0.5f, 0));
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
    }

    /// <summary>
    /// The level's manager: GameOverEvent before SaveManager, with the monsters listed.
    /// </summary>
    public static GameOverEvent Level(params Enemy[] enemies)
    {
        GameObject level = Make("Level", Vector3.zero);
        GameOverEvent ge = level.AddComponent<GameOverEvent>();
        ge.enemiesText = Make("Text", Vector3.zero, level.transform).AddComponent<Text>();
        ge.enemiesText.gameObject.SetActive(false);
        SaveManager sm = level.AddComponent<SaveManager>();
        sm.enemies.AddRange(enemies);
        sm.enemyPos.AddRange(enemies.Select(e => e.GetComponent<SavePosition>()).Where(p => p));
        return ge;
    }

    public static GameObject Player(Vector3 position)
    {
        GameObject player = Make("Player", position);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<CapsuleCollider>().center = Vector3.up;
        player.AddComponent<Rigidbody>();
        player.AddComponent<CharacterHealth>();
        player.AddComponent<CharacterEffects>();
        return player;
    }

    /// <summary>
    /// A monster on layer 9; its model child holds the Animator, the AttackAnim and two attack
    /// triggers, with the Attack and Hit states as the controller has them.
    /// </summary>
    public static Enemy Monster(Vector3 position, AIStates state, params Vector3[] walkPoints)
    {
        GameObject go = Make("Monster", position);
        go.tag = "Enemy";
        go.layer = 9;
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<AudioSource>();
        go.AddComponent<CharacterHealth>();
        Enemy e = go.AddComponent<Enemy>();
        e.aiState = state;
        e.damage = 10;
        e.RAWR = Clip("rawr");
        e.deathClip = Clip("death");
        e.drop = Clip("drop");
        e.walkPoints = walkPoints.Select((p, i) => Make("Point" + i, p).transform).ToList();
        e.slicedClip = Make("Sliced", position, go.transform);
        GameObject model = Make("Model", position, go.transform);
        Animator anim = model.AddComponent<Animator>();
        AttackAnim attack = model.AddComponent<AttackAnim>();
        attack.colliders = new[] { 0, 1 }.Select(i => Make("Hand" + i, position + new Vector3(0, 1, 1), model.transform)).ToArray();
        foreach (GameObject hand in attack.colliders)
        {
            Box<AttackCollider>(hand, new Vector3(1, 1, 1), true).en = e;
            hand.SetActive(false);
        }
        anim.AddBehaviour("Attack", new EndAttack());
        anim.AddBehaviour("Hit", new EndHit());
        anim.AddEvent("Attack", 0.3f, "ActiveCol", 0);
        anim.AddEvent("Attack", 0.6f, "ActiveCol", 2);
        anim.AddTransition("Attack", "Idle");
        anim.AddTransition("Hit", "Run");
        return e;
    }
}
