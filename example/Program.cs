// The start: plays the engine's part. It builds the menu and game scenes in code from the
// project's components, with blank placeholder clips, loads the menu, presses Play and walks the
// player through the level.
using System;
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes in code. SceneManager calls BuildMenu or BuildGame when a load of that name
/// takes effect inside Engine.Step, after the previous scene's root objects are removed.
/// </summary>
public static class Scenes
{
    public const string Menu = "Menu", Game = "Game";

    /// <summary>
    /// Every object here is made through this method, so a null parent gives a root object, and the
    /// next scene load removes it.
    /// </summary>
    public static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        return go;
    }

    public static T Add<T>(string name, Vector3 position, Transform parent = null) where T : Component, new()
    {
        return Make(name, position, parent).AddComponent<T>();
    }

    /// <summary>
    /// The trigger box is made as a root object; Monster moves its hands under the model
    /// afterwards.
    /// </summary>
    public static T Trigger<T>(string name, Vector3 position, Vector3 size) where T : MonoBehaviour, new()
    {
        GameObject go = Make(name, position);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// 44100 samples at 44100 Hz in one channel make a silent clip one second long. An AudioSource
    /// playing it reports isPlaying for that second, and Animator states take the same second to
    /// end.
    /// </summary>
    public static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false); }

    /// <summary>
    /// Must run before the first LoadScene; a name with no builder loads as an empty scene.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register(Menu, BuildMenu);
        SceneManager.Register(Game, BuildGame);
    }

    /// <summary>
    /// Both GUI objects are children of the menu, so they go with it on the next load. The loading
    /// screen starts hidden.
    /// </summary>
    static void BuildMenu()
    {
        MainMenu menu = Add<MainMenu>("MainMenu", Vector3.zero);
        menu.gameSceneName = Game;
        menu.menuGui = Make("MenuGui", Vector3.zero, menu.transform);
        menu.loadingGui = Make("LoadingGui", Vector3.zero, menu.transform);
        menu.loadingGui.SetActive(false);
    }

    /// <summary>
    /// The player and monster are built before Level, because Level takes the player's PlayerAmmo
    /// and the monster's SavePosition.
    /// </summary>
    static void BuildGame()
    {
        Ground();
        AdsManager ads = Add<AdsManager>("Ads", Vector3.zero);
        ads.market = Market.GooglePlay;
        ads.delayBetweenAds = 30;
        GameObject player = Player(Vector3.zero);
        player.GetComponent<PlayerAmmo>().startHealth = 80;
        // The monster patrols between z 32 and z 48, 8 units either side of its start at z 40,
        // while the player starts 40 units away at the origin.
        Enemy monster = Monster(new Vector3(0, 0, 40), AIStates.walk, new Vector3(0, 0, 32), new Vector3(0, 0, 48));
        monster.viewRadius = 15;
        monster.viewAngle = 120;
        monster.timeToNextAttack = 1.5f;
        Level(player.GetComponent<PlayerAmmo>(), monster);
        // A 4 by 2 by 1 trigger lies across the player's path at z 5; Main prints the stored
        // SavePoint at the end.
        Trigger<SavePoint>("SavePoint1", new Vector3(0, 1, 5), new Vector3(4, 2, 1)).id = 1;
        // A 1 by 1 by 1 heal trigger, further along the same path at z 10.
        Item heal = Trigger<Item>("Heal", new Vector3(0, 0.5f, 10), new Vector3(1, 1, 1));
        heal.item = Item.ItemObject.Heal;
        heal.effect = 25;
        heal.clip = Clip("pickup");
    }

    public static void Ground()
    {
        // A box 1 unit high with its centre at y -0.5, so its top face is at y 0, where the
        // characters stand.
        Add<BoxCollider>("Ground", new Vector3(0, -0.5f, 0)).size = new Vector3(200, 1, 200);
    }

    /// <summary>
    /// The camera, and the level's manager: GameOverEvent before SaveManager, music, briefing and
    /// pause menu.
    /// </summary>
    public static GameOverEvent Level(PlayerAmmo player, params Enemy[] enemies)
    {
        ThirdPersonCamera camera = Add<ThirdPersonCamera>("Camera", new Vector3(0, 3, -4));
        camera.gameObject.AddComponent<ThirdPersonInput>();
        GameObject level = Make("Level", Vector3.zero);
        GameOverEvent gameOver = level.AddComponent<GameOverEvent>();
        gameOver.enemiesText = Add<Text>("EnemiesText", Vector3.zero, level.transform);
        gameOver.tpCam = camera;
        // Unity's bool test on an Object treats a null or destroyed player as missing, so no
        // member of it is read.
        gameOver.player = player ? player.gameObject : null;
        SaveManager save = level.AddComponent<SaveManager>();
        // Both lists are filled in the same order, so enemies[i] and enemyPos[i] belong to the
        // same monster. A monster without SavePosition puts a null at its index.
        save.enemies.AddRange(enemies);
        save.enemyPos.AddRange(enemies.Select(e => e.GetComponent<SavePosition>()));
        AudioManager audio = level.AddComponent<AudioManager>();
        audio.tema1 = Clip("tema1");
        audio.tema2 = Clip("tema2");
        audio.tema3 = Clip("tema3");
        audio.tema4 = Clip("tema4");
        audio.tema5 = Clip("tema5");
        audio.menuMusic = Add<AudioSource>("MenuMusic", Vector3.zero, level.transform);
        audio.menuMusic.clip = Clip("menu");
        audio.menuMusic.loop = true;
        audio.inGameMusic = Add<AudioSource>("InGameMusic", Vector3.zero, level.transform);
        audio.reload = Add<AudioSource>("Reload", Vector3.zero, level.transform);
        audio.reload.clip = Clip("reload");
        audio.click = Add<AudioSource>("Click", Vector3.zero, level.transform);
        audio.click.clip = Clip("click");
        Manager manager = level.AddComponent<Manager>();
        manager.brifPanel = Make("Briefing", Vector3.zero, level.transform);
        manager.brifPanel.SetActive(false);
        GameMenu menu = level.AddComponent<GameMenu>();
        // Going back to the menu loads the Menu scene, and its rebuild removes this Level object
        // with everything under it.
        menu.mainMenuSceneName = Menu;
        menu.pauseGui = Make("PauseGui", Vector3.zero, level.transform);
        menu.pauseGui.SetActive(false);
        menu.TPC = camera;
        menu.player = player;
        return gameOver;
    }

    /// <summary>
    /// The player on layer 8 with a Rifle and a Sniper, an ammo bar for each, and its roars.
    /// </summary>
    public static GameObject Player(Vector3 position)
    {
        GameObject go = Make("Player", position);
        // Main finds the player by this tag.
        go.tag = "Player";
        go.layer = 8;
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<Animator>();
        CharacterMotor motor = go.AddComponent<CharacterMotor>();
        go.AddComponent<CharacterHealth>();
        go.AddComponent<CharacterEffects>();
        PlayerAmmo ammo = go.AddComponent<PlayerAmmo>();
        string[] guns = { "Rifle", "Sniper" };
        // Each weapon's Item is a child named after its gun, so the bars made next are named
        // RifleBar and SniperBar.
        motor.Weapons = guns.Select(n => new WeaponDescription { Item = Make(n, position, go.transform) }).ToArray();
        // weaponBars[i] matches Weapons[i] because both arrays come from the same order of guns.
        ammo.weaponBars = motor.Weapons.Select(w => Add<AmmoBar>(w.Item.name + "Bar", position, go.transform)).ToArray();
        for (int i = 0; i < guns.Length; i++)
        {
            Gun gun = motor.Weapons[i].Item.AddComponent<Gun>();
            gun.Name = guns[i];
            gun.Clip = 10;
            ammo.weaponBars[i].Target = gun;
        }
        // WeaponDescription.Gun looks the Gun up on the item, so this line must come after the
        // loop that adds the guns. The rifle is the weapon in hand.
        motor.Gun = motor.Weapons[0].Gun;
        EbuchiyOr roar = go.AddComponent<EbuchiyOr>();
        roar.source = go.AddComponent<AudioSource>();
        roar.or = new[] { Clip("or1"), Clip("or2") };
        roar.zov1 = Clip("zov1");
        roar.zov2 = Clip("zov2");
        return go;
    }

    /// <summary>
    /// A monster on layer 9. Its model child holds the Animator, given the Attack, Hit and Shout states
    /// of the controller, and the AttackAnim with two attack triggers.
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
        e.attackClip = Clip("attack");
        e.damageClip = Clip("damage");
        e.deathClip = Clip("death");
        e.drop = Clip("drop");
        // Each point becomes its own root object, Point0, Point1 and so on, at the given world
        // position, so the points stay put while the monster moves.
        e.walkPoints = walkPoints.Select((p, i) => Make("Point" + i, p).transform).ToList();
        e.slicedClip = Make("Sliced", position, go.transform);
        e.slicedClip.SetActive(false);
        // The id includes the start position, so two monsters built at the same position would
        // share one id.
        go.AddComponent<SavePosition>().id = "Monster" + position;
        GameObject model = Make("Model", position, go.transform);
        Animator anim = model.AddComponent<Animator>();
        AttackAnim attack = model.AddComponent<AttackAnim>();
        attack.colliders = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Both hands sit 1 up and 1 ahead of the monster's start. They stay hidden until the
            // Attack state's events are sent.
            AttackCollider hand = Trigger<AttackCollider>("Hand" + i, position + new Vector3(0, 1, 1), new Vector3(1, 1, 1));
            hand.transform.parent = model.transform;
            hand.en = e;
            attack.colliders[i] = hand.gameObject;
            hand.gameObject.SetActive(false);
        }
        anim.AddBehaviour("Attack", new EndAttack());
        anim.AddBehaviour("Hit", new EndHit());
        // Events go to the Model object, where AttackAnim sits: ActiveCol is sent with 0 at 0.3 s
        // and with 2 at 0.6 s into each Attack state.
        anim.AddEvent("Attack", 0.3f, "ActiveCol", 0);
        anim.AddEvent("Attack", 0.6f, "ActiveCol", 2);
        // Once a placeholder clip's second is over, Attack and Hit move on to Run. Leaving them
        // gives their behaviours OnStateExit.
        anim.AddTransition("Attack", "Run");
        anim.AddTransition("Hit", "Run");
        // Setting the Shout bool true, from any state, enters the Shout state at the animator's
        // next update.
        anim.AddBoolTransition("Shout", "Shout");
        return e;
    }
}

public static class Program
{
    public static void Main()
    {
        // Registering the builders comes first. LoadScene only records the name, and the scene is
        // built in the first Step.
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Menu);
        // Counts the log lines already printed, so each step prints only new ones, stamped with
        // Time.time; after 50 steps the stamp reads "  1.00".
        int shown = 0;
        Action step = () =>
        {
            Engine.Step(0.02f);
            for (; shown < Engine.Log.Count; shown++) Console.WriteLine(Time.time.ToString("F2").PadLeft(6) + "  " + Engine.Log[shown]);
        };
        // 50 steps of 0.02 s, one second in the menu.
        for (int i = 0; i < 50; i++) step();
        Console.WriteLine("The player presses Play.");
        // The button handler is called directly, in place of a click.
        UnityEngine.Object.FindObjectOfType<MainMenu>().OnBtnPlay();
        step();
        // Only one step has run since Play, so the Game scene must be built by now for these
        // lookups to find the player and monster.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Enemy monster = UnityEngine.Object.FindObjectOfType<Enemy>();
        Console.WriteLine("The player walks toward the monster.");
        // 1500 steps are 30 s of game time at time scale 1. The player moves 0.03 per step, 1.5
        // units a second, while more than 2 units from the monster, wherever the monster walks.
        // Reaching 15 units from z 40 takes about 834 steps.
        for (int i = 0; i < 1500; i++)
        {
            if (Vector3.Distance(player.transform.position, monster.transform.position) > 2)
                player.transform.position = player.transform.position + new Vector3(0, 0, 0.03f);
            step();
        }
        Console.WriteLine("Player health: " + player.GetComponent<CharacterHealth>().Health);
        // Reads 0 when nothing stored an int under this key.
        Console.WriteLine("Stored SavePoint: " + PlayerPrefs.GetInt("SavePoint", 0));
        Console.WriteLine("Monsters remaining: " + (GameOverEvent.inst.enemies - GameOverEvent.inst.enemyCounter));
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);
    }
}
