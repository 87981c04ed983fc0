/*
 * Runs level scripts end to end: each test builds a scene with the Play and Scenes helpers, moves
 * the player by setting its position and advancing engine time, then checks objects, PlayerPrefs
 * values and lines in Engine.Log. Build fills the player, ammo and level fields that the tests and
 * the Motor and Health properties read, and BuildCarLevel also fills car. Load registers a builder
 * under the scene name "Level" and loads it, so loading "Level" again later in a test rebuilds the
 * scene and lets the test check what the save system restored. The constructor resets the engine
 * before each test, since xUnit makes a fresh instance for every test.
 */
using System.Linq;
using CoverShooter;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class LevelTests
{
    GameObject player;
    PlayerAmmo ammo;
    GameOverEvent level;
    GameObject car;

    public LevelTests() { Engine.Reset(); }

    /// <summary>
    /// Looked up on every read rather than cached, so after a reload they follow whichever player
    /// Build set last.
    /// </summary>
    CharacterMotor Motor { get { return player.GetComponent<CharacterMotor>(); } }
    CharacterHealth Health { get { return player.GetComponent<CharacterHealth>(); } }

    /// <summary>
    /// Frame runs once after loading so the new scene has had a frame before the test's first
    /// check.
    /// </summary>
    static void Load(System.Action build)
    {
        SceneManager.Register("Level", build);
        SceneManager.LoadScene("Level");
        Frame();
    }

    /// <summary>
    /// level, player and ammo are overwritten on each call, including the call made when "Level" is
    /// loaded again.
    /// </summary>
    void Build(params Enemy[] enemies)
    {
        level = Level(enemies);
        player = level.player;
        ammo = player.GetComponent<PlayerAmmo>();
    }

    static Enemy Monster(float z) { return Scenes.Monster(new Vector3(0, 0, z), AIStates.stay); }

    /// <summary>
    /// Each z is a teleport followed by 0.1 seconds of engine time, so trigger colliders at those z
    /// values meet the player one after another; WalkTo(5, 10) runs 0.2 seconds in all.
    /// </summary>
    void WalkTo(params float[] path)
    {
        foreach (float z in path)
        {
            player.transform.position = new Vector3(0, 0, z);
            Engine.Run(0.1f);
        }
    }

    [Fact]
    public void AmmoStartsFromStoredValuesAndWeaponsCycle()
    {
        // Stored before Build so the sniper starts from the saved 7, while rifle, grenades and
        // health show their starting 90, 5 and 100.
        PlayerPrefs.SetInt("Sniper", 7);
        Build();
        Frame();
        Assert.Equal(new[] { 90, 7, 5, 100 }, new[] { ammo.rifle.Ammo, ammo.sniper.Ammo, Motor.Grenade.Ammo, (int)Health.Health });
        AmmoBar[] bars = ammo.weaponBars;
        Assert.True(bars[0].gameObject.activeSelf && !bars[1].gameObject.activeSelf);
        // ChangeWeapon takes the bar now shown: passing bar 0 hides it, shows bar 1 and hands the
        // sniper to the motor, and passing bar 1 then switches back to the rifle.
        ammo.ChangeWeapon(bars[0]);
        Assert.True(!bars[0].gameObject.activeSelf && bars[1].gameObject.activeSelf && Motor.Gun == ammo.sniper);
        ammo.ChangeWeapon(bars[1]);
        Assert.Same(ammo.rifle, Motor.Gun);
        // After saving, the Rifle key holds 100, and after ResetAmmo the Sniper key holds 5 rather
        // than the 7 stored at the start.
        ammo.SaveAmmo();
        Assert.Equal(100, PlayerPrefs.GetInt("Rifle"));
        ammo.ResetAmmo();
        Assert.Equal(5, PlayerPrefs.GetInt("Sniper"));
    }

    [Fact]
    public void PickupsHealAmmoAndGrenades()
    {
        Build();
        Frame();
        // At 90 health the first heal of 25 is taken and capped at 100, so the second heal at z 10
        // finds full health and is the only item left in the scene.
        Health.Health = 90;
        Item[] items = Enumerable.Range(0, 4).Select(i => Trigger<Item>("Item", 5 * i + 5)).ToArray();
        items[0].item = items[1].item = Item.ItemObject.Heal;
        items[0].effect = items[1].effect = 25;
        items[0].clip = Scenes.Clip("pickup");
        // Item 2 keeps the default kind and adds 30 rifle ammo, 90 to 120; item 3 adds 2 grenades,
        // 5 to 7; the sniper stays at 5.
        items[2].effect = 30;
        items[3].item = Item.ItemObject.Grenade;
        items[3].effect = 2;
        WalkTo(5, 10, 15, 20);
        Assert.Equal(new[] { false, true, false, false }, items.Select(i => (bool)i));
        Assert.Contains("sound pickup", Engine.Log);
        Assert.Equal(new[] { 100, 120, 5, 7 }, new[] { (int)Health.Health, ammo.rifle.Ammo, ammo.sniper.Ammo, Motor.Grenade.Ammo });
    }

    void BuildSaveLevel()
    {
        // The null entry among the saved objects must not stop saving or restoring; the door at z
        // 50 is turned off before the save so the reload shows its state was kept.
        Build(Monster(30), Monster(35));
        level.GetComponent<SaveManager>().objects.AddRange(new[] { Make("Door", 50), null });
        // Save2 with id 2 sits nearer, at z 5, than Save1 with id 1 at z 10, so the player reaches
        // the higher id first.
        Trigger<SavePoint>("Save2", 5).id = 2;
        Trigger<SavePoint>("Save1", 10).id = 1;
    }

    [Fact]
    public void SavePointStoresTheLevelAndAReloadRestoresIt()
    {
        Load(BuildSaveLevel);
        // Right after loading, the monster placed at z 30 already has its z stored under a key
        // built from its name.
        Assert.Equal(30, PlayerPrefs.GetFloat("Monster(0.0, 0.0, 30.0)z"));
        // One character is killed and another moved to x 3 before the save; after the reload a
        // single Enemy is left, at x 3, and the counter shows 1.
        Object[] m = Object.FindObjectsOfType(typeof(CharacterHealth));
        ((CharacterHealth)m[1]).Deal(1000);
        ((CharacterHealth)m[0]).transform.position = new Vector3(3, 0, 25);
        SaveManager.instance.objects[0].SetActive(false);
        WalkTo(5, 10);
        // Passing id 1 after id 2 leaves SavePoint at 2, yet both passes log a sector event
        // numbered id plus one: 3 for id 2, then 2 for id 1.
        Assert.Equal(2, PlayerPrefs.GetInt("SavePoint"));
        Assert.Equal(new[] { "analytics sector_3_reached", "analytics sector_2_reached" }, Engine.Log.Where(l => l.StartsWith("analytics")));
        SceneManager.LoadScene("Level");
        Engine.Run(1);
        Assert.Equal(3, ((Enemy)Assert.Single(Object.FindObjectsOfType(typeof(Enemy)))).transform.position.x);
        Assert.False(SaveManager.instance.objects[0].activeSelf);
        // The player comes back at z 5, where the save point with id 2 stands.
        Assert.True(GameOverEvent.inst.enemyCounter == 1 && player.transform.position.z == 5);
    }

    void BuildCarLevel()
    {
        Build(Monster(30));
        car = Scenes.Add<BoxCollider>("Car", new Vector3(0, 1, 5)).gameObject;
        car.AddComponent<Animator>();
        car.AddComponent<AudioSource>();
        CarColl coll = car.AddComponent<CarColl>();
        coll.crashClip = Scenes.Clip("crash");
        coll.pos = new Vector3(9, 0, 9);
    }

    [Fact]
    public void CarFallsWhenTouchedAndKillsTheMonsterItHits()
    {
        Load(BuildCarLevel);
        car.transform.position = new Vector3(0, 1, 30);
        Frame();
        Assert.True(level.enemyCounter == 0 && car.GetComponent<CarColl>());
        car.transform.position = new Vector3(0, 1, 5);
        WalkTo(5);
        Assert.True(car.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Fall") && car.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Car"));
        car.transform.position = new Vector3(0, 1, 30);
        Frame();
        Assert.True(level.enemyCounter == 1 && !car.GetComponent<CarColl>());
        // With SavePoint 1 stored and Car already 1, the reload places the car at CarColl.pos, x
        // 9, and leaves it without its CarColl.
        PlayerPrefs.SetInt("SavePoint", 1);
        SceneManager.LoadScene("Level");
        Engine.Run(0.1f);
        Assert.True(car.transform.position.x == 9 && !car.GetComponent<CarColl>());
    }

    [Fact]
    public void SwitchWorksOnceForAChildColliderAndNotBehindTheSave()
    {
        // SavePoint 3 is stored first, so the Old switch with save id 1 counts as already passed
        // and must not turn on Late.
        PlayerPrefs.SetInt("SavePoint", 3);
        Build();
        // Feet sits 10 ahead of the player as its child, so the player standing at z 10 puts Feet
        // on the switch at z 20.
        Scenes.Make("Feet", new Vector3(0, 1, 10), player.transform).AddComponent<BoxCollider>();
        GameObject on = Off("On"), off = Make("Off"), late = Off("Late");
        EnableObject sw = Trigger<EnableObject>("Switch", 20);
        sw.gameObject.AddComponent<SavePoint>().id = 3;
        sw.obj = new[] { on };
        sw.dis = new[] { off };
        EnableObject old = Trigger<EnableObject>("Old", 30);
        old.gameObject.AddComponent<SavePoint>().id = 1;
        old.obj = new[] { late };
        Frame();
        WalkTo(10);
        Assert.True(on.activeSelf && !off.activeSelf);
        // on is turned off by hand; walking back through z 20 must not switch it on again, since
        // the switch works once.
        on.SetActive(false);
        WalkTo(0, 10, 20);
        Assert.False(on.activeSelf || late.activeSelf);
    }

    [Fact]
    public void CoverManagerHoldsTheActiveCovers()
    {
        Make("Cover").AddComponent<Cover>();
        // The inactive Hidden cover is left out, so the manager holds a single cover.
        Off("Hidden").AddComponent<Cover>();
        CoverManager manager = Make("Covers").AddComponent<CoverManager>();
        Frame();
        Assert.Single(manager.cover);
    }

    [Fact]
    public void FinishWaitsForAClearBoxThenOffersTheChoiceAndYesGoesOn()
    {
        Enemy inBox = Monster(50);
        Build(inBox, Monster(-50));
        // GetField finds only public fields with these exact names and returns null for any other,
        // which would make SetValue throw; each field gets an inactive object named after it.
        foreach (string n in new[] { "blackPanel", "finalCamera", "barrel", "TPS", "gameOverPanel", "choisePanel" })
            typeof(GameOverEvent).GetField(n).SetValue(level, Off(n));
        level.blackPanel.AddComponent<Animation>();
        level.weapons = new[] { Make("Gun") };
        level.hand = Scenes.Make("Hand", Vector3.zero, player.transform).transform;
        level.diamond = Make("Diamond").transform;
        level.stayPoint = Make("Stay", 60).transform;
        level.stayPoint2 = Make("Stay2", 62).transform;
        level.newSave = Off("NewSave").transform;
        Finish finish = Trigger<Finish>("Finish", 10);
        finish.finishEvent = level;
        finish.checkBox = inBox.transform;
        Frame();
        // The box check follows the monster at z 50, still alive here, so the black panel stays
        // off until it dies.
        WalkTo(10);
        Assert.False(level.blackPanel.activeSelf);
        inBox.GetComponent<CharacterHealth>().Deal(1000);
        Frame();
        AudioManager music = AudioManager.instance;
        Assert.True(level.blackPanel.activeSelf && music.menuMusic.isPlaying && !finish && Engine.Log.Contains("analytics game_completed"));
        Assert.False(level.tpCam.IsCrosshairEnabled || Motor.enabled);
        // Six seconds bring the player to between 61.5 and 62, at the second stay point at z 62,
        // with the diamond held in the hand.
        Engine.Run(6);
        Assert.InRange(player.transform.position.z, 61.5f, 62);
        Assert.Same(level.hand, level.diamond.parent);
        Assert.True(level.choisePanel.activeSelf && !level.gameOverPanel.activeSelf);
        // After Yes and 1.5 seconds, weapons, crosshair, enemy text and in-game music are back and
        // the player is at z 0.
        level.Yes();
        Engine.Run(1.5f);
        Assert.True(level.weapons[0].activeSelf && level.tpCam.IsCrosshairEnabled && level.enemiesText.isActiveAndEnabled);
        Assert.True(music.inGameMusic.isPlaying && player.transform.position.z == 0);
    }

    [Fact]
    public void CounterShowsTheMonstersLeftAndTheLastDeathEndsTheGame()
    {
        Enemy[] m = { Monster(30), Monster(40) };
        Build(m);
        Frame();
        Assert.Equal("Monsters  remain: 2", level.enemiesText.text);
        foreach (Enemy e in m) e.GetComponent<CharacterHealth>().Deal(1000);
        // At 2.9 seconds after the last death the game-over panel is still hidden and 0.2 seconds
        // more shows it, so the delay lies between 2.9 and 3.1 seconds.
        Engine.Run(2.9f);
        Assert.False(level.gameOverPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(level.gameOverPanel.activeSelf && Engine.Log.Contains("analytics full_completed"));
    }

    [Fact]
    public void FinaleWaitsForTheFightersThenFliesUp()
    {
        Build();
        CharacterHealth fighter = Scenes.Add<CharacterHealth>("Fighter", new Vector3(0, 0, 80));
        fighter.gameObject.AddComponent<CharacterMotor>();
        FinalTrigger final = Trigger<FinalTrigger>("Final", 10);
        final.enemies = new[] { fighter.GetComponent<CharacterMotor>() };
        final.cross = level.tpCam;
        final.panel = Off("Panel");
        final.black = Off("Black");
        final.active = new[] { Off("Up") };
        final.deactive = new[] { Make("Down") };
        final.clipFlyUp = Scenes.Clip("flyup");
        // With the fighter alive, reaching z 10 only shows the panel, and going back to z 0 hides
        // it.
        WalkTo(10);
        Assert.True(final.panel.activeSelf);
        WalkTo(0);
        Assert.False(final.panel.activeSelf);
        // Once the fighter has taken 100 damage, reaching z 10 starts the finale: Down, the
        // crosshair and Up are off at first, and Up turns on within one second with the fly-up
        // sound.
        fighter.Deal(100);
        WalkTo(10);
        Assert.False(final.deactive[0].activeSelf || level.tpCam.IsCrosshairEnabled || final.active[0].activeSelf);
        Assert.True(final.black.activeSelf && Engine.Log.Contains("analytics game_completed"));
        Engine.Run(1);
        Assert.True(final.active[0].activeSelf && Engine.Log.Contains("sound flyup"));
        Assert.False(AudioManager.instance.inGameMusic.isPlaying);
    }

    [Fact]
    public void OrbitCirclesTheOrigin()
    {
        Orbit orbit = Scenes.Add<Orbit>("Moon", new Vector3(10, 0, 0));
        Engine.Run(9.02f);
        // A little over nine seconds carry the moon from x 10 to z -10 at the same radius;
        // precision 1 makes Assert.Equal compare the distance rounded to one decimal place.
        Assert.Equal(0, Vector3.Distance(orbit.transform.position, new Vector3(0, 0, -10)), 1);
    }
}
