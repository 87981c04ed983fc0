/*
 * Exercises the menu, pause, options, music, briefing, timer, logo fade, voice, ad and analytics
 * components against the Engine harness. Each test builds objects through Play's Make, Off, Level
 * and Trigger helpers and advances time with Frame (a 0.02 step) or Engine.Run. It checks results
 * through component state, PlayerPrefs and the exact text lines gathered in Engine.Log. Build
 * stores the level from Play.Level and its player in fields, so a test that reads player must call
 * Build first, directly or through a registered scene.
 */
using System.Collections.Generic;
using System.Linq;
using CoverShooter;
using UmbraEvolution;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    /// <summary>
    /// Set only by Build, so this and level stay null in tests that never call it.
    /// </summary>
    GameObject player;
    GameOverEvent level;

    /// <summary>
    /// xUnit makes a new instance for each test method, so this reset runs before every test and
    /// Engine state does not carry over between them.
    /// </summary>
    public MenuTests() { Engine.Reset(); }

    /// <summary>
    /// Also registered as the Level scene's loader in the pause test, where each load of that scene
    /// runs it again and replaces level and player.
    /// </summary>
    void Build()
    {
        level = Level();
        player = level.player;
    }

    /// <summary>
    /// Every manager made here shares the same delayBetweenAds of 10; the interstitial counts in
    /// the cooldown test depend on that value.
    /// </summary>
    static AdsManager Ads(Market market)
    {
        AdsManager ads = Make("Ads").AddComponent<AdsManager>();
        ads.market = market;
        ads.delayBetweenAds = 10;
        return ads;
    }

    /// <summary>
    /// Matches whole lines only, so a line carrying extra text is not counted.
    /// </summary>
    static int Count(string line) { return Engine.Log.Count(l => l == line); }

    [Fact]
    public void MainMenuAndUtilsButtons()
    {
        // accName feeds the developer link logged by More, and gameBundle the details link logged
        // by Rate.
        MainMenu menu = Make("Menu").AddComponent<MainMenu>();
        menu.menuGui = Make("Gui");
        menu.loadingGui = Off("Loading");
        menu.gameSceneName = "Game";
        menu.accName = "dev";
        menu.gameBundle = "app";
        Utils2 utils = menu.gameObject.AddComponent<Utils2>();
        menu.OnBtnMore();
        menu.OnBtnRate();
        menu.OnBtnQuit();
        utils.OpenUrl("u");
        utils.Quit();
        utils.Analytics("e");
        // The GUI swap is checked at once, before any frame is stepped.
        menu.OnBtnPlay();
        Assert.True(!menu.menuGui.activeSelf && menu.loadingGui.activeSelf);
        Frame();
        utils.LoadScene("Other");
        Frame();
        // Quit appears twice: once from the menu button and once from utils.Quit.
        Assert.Equal(new[] { "url https://play.google.com/store/apps/developer?id=dev", "url https://play.google.com/store/apps/details?id=app",
            "quit", "url u", "quit", "analytics e", "scene Game", "scene Other" }, Engine.Log);
    }

    [Fact]
    public void PauseMenuPausesContinuesAndLeaves()
    {
        // Because Build is the Level loader, the later reload rebuilds the level, which is why the
        // GameMenu is fetched again before OnBtnMainMenu.
        SceneManager.Register("Level", Build);
        SceneManager.LoadScene("Level");
        Frame();
        // A Google Play manager is what makes the continue-with-ads button log a rewarded video.
        Ads(Market.GooglePlay);
        Engine.Run(1.1f);
        GameMenu menu = level.GetComponent<GameMenu>();
        // Escape toggles pause: the first press nearly stops time and the second restores
        // timeScale 1.
        Input.PressKey(KeyCode.Escape);
        Frame();
        Assert.True(Time.timeScale < 0.1f && menu.pauseGui.activeSelf && AudioManager.instance.menuMusic.isPlaying && !menu.TPC.IsCrosshairEnabled);
        Input.PressKey(KeyCode.Escape);
        Frame();
        Assert.True(Time.timeScale == 1 && !menu.pauseGui.activeSelf && menu.TPC.IsCrosshairEnabled);
        PlayerPrefs.SetInt("SavePoint", 4);
        PlayerPrefs.SetInt("Rifle", 3);
        // A new game rewrites progress: SavePoint 4 becomes 0 and Rifle 3 becomes 90.
        menu.OnBtnNewGame();
        Assert.True(PlayerPrefs.GetInt("SavePoint") == 0 && PlayerPrefs.GetInt("Rifle") == 90);
        menu.OnBtnContinueWithAds();
        menu.OnBtnContinueWithoutAds();
        // The More button here logs a developer link with nothing after id=, because this menu was
        // given no account name.
        menu.OnBtnMore();
        Frame();
        menu = level.GetComponent<GameMenu>();
        menu.OnBtnMainMenu();
        Frame();
        // The second scene Level entry follows the More button's lines, so the reload requested
        // earlier is only logged once Frame runs.
        Assert.Equal(new[] { "scene Level", "ad rewarded_video", "print Video shown", "print Video closed", "analytics continue", "analytics more_games",
            "url https://play.google.com/store/apps/developer?id=", "scene Level", "scene Menu" }, Engine.Log);
        GameOver over = Make("Over").AddComponent<GameOver>();
        Build();
        over.Menu = Off("End");
        Frame();
        // FinalMenu must show the assigned Menu object and start menu music on the level built
        // just above.
        over.FinalMenu();
        Assert.True(over.Menu.activeSelf && AudioManager.instance.menuMusic.isPlaying);
    }

    [Fact]
    public void OptionsApplyStoredSettingsAndStoreChanges()
    {
        Build();
        Options[] o = new Options[2];
        // The two Options instances start in turn; the first sees no stored settings, and the
        // calls on o[0] store changes the second must load on start.
        for (int i = 0; i < 2; i++)
        {
            o[i] = Make("Options").AddComponent<Options>();
            o[i].joystick = Make("Joystick");
            o[i].keypad = Make("Keypad");
            o[i].TPI = Object.FindObjectOfType<ThirdPersonInput>();
            o[i].mixer = new AudioMixer();
            o[i].camera = Make("Camera").AddComponent<PerLayerCulling>();
            o[i].cameraFinal = Make("Final").AddComponent<PerLayerCulling>();
            foreach (PerLayerCulling c in new[] { o[i].camera, o[i].cameraFinal })
                c.layerCullInfos = new[] { "Sky", "Default" }.Select(n => new PerLayerCulling.LayerCullInfo { layerName = n }).Append(null).ToArray();
            o[i].audioSlider = Make("Audio").AddComponent<Slider>();
            o[i].renderSlider = Make("Render").AddComponent<Slider>();
            Frame();
            // First instance: joystick on, render 100, volume -5. Second: keypad, render 60,
            // volume -20, the values stored by Keypad, SetVolume and SetDistance.
            Assert.True(o[i].joystick.activeSelf == (i == 0) && o[i].renderSlider.value == (i == 0 ? 100 : 60) && o[i].audioSlider.value == (i == 0 ? -5 : -20));
            o[0].Keypad();
            o[0].SetVolume(-20);
            o[0].SetDistance(60);
        }
        // Switching o[0] back to the joystick must not touch o[1], which keeps the keypad it
        // loaded.
        o[0].Joystick();
        Assert.True(o[0].joystick.activeSelf && !o[0].keypad.activeSelf && o[0].TPI.controls == ThirdPersonInput.Controls.Joystick);
        Assert.True(o[1].keypad.activeSelf && o[1].mixer.GetFloat("Volume", out float v) && v == -20);
        // Sky keeps its 1000 while Default takes the stored 60.
        Assert.All(new[] { o[1].camera, o[1].cameraFinal }, c => Assert.Equal(new[] { 1000f, 60 }, c.layerCullInfos.Take(2).Select(l => l.cullDistance)));
        Assert.Equal(0, PlayerPrefs.GetInt("Controls"));
    }

    [Fact]
    public void TracksPlayInTurnUntilTheMenuAndTriggersSwitchThem()
    {
        // A nonzero save point skips the briefing, so in-game music starts at once.
        PlayerPrefs.SetInt("SavePoint", 1);
        Build();
        AudioManager music = level.GetComponent<AudioManager>();
        List<string> played = new List<string>();
        // 350 frames of 0.02 cover 7 seconds, enough to go through five tracks and wrap back to
        // tema1.
        for (int i = 0; i < 350; i++)
        {
            Frame();
            // A name is added only when the clip changes, so each turn of a track appears once.
            if (played.LastOrDefault() != music.inGameMusic.clip?.name) played.Add(music.inGameMusic.clip.name);
        }
        Assert.Equal(new[] { "tema1", "tema2", "tema3", "tema4", "tema5", "tema1" }, played.Take(6));
        music.PlayMenuMusic();
        // Two seconds let the menu music reach volume 1 with in-game music stopped.
        Engine.Run(2);
        Assert.True(music.menuMusic.isPlaying && music.menuMusic.volume == 1 && !music.inGameMusic.isPlaying);
        music.ExitMenu();
        Engine.Run(0.1f);
        Assert.True(music.inGameMusic.isPlaying && !music.menuMusic.isPlaying);
        music.PlayMenuMusic();
        // The trigger at z 5 carries ID 3; moving the player there switches the in-game clip to
        // tema3.
        Trigger<MusicTrig>("Music", 5).ID = 3;
        Scenes.Trigger<MusicTrig>("Ground", Vector3.zero, new Vector3(1, 1, 1));
        player.transform.position = new Vector3(0, 0, 5);
        Engine.Run(0.1f);
        Assert.Equal("tema3", music.inGameMusic.clip.name);
        // The entered trigger is expected to be gone, leaving the Ground trigger as the MusicTrig
        // found.
        Assert.Equal("Ground", Object.FindObjectOfType<MusicTrig>().name);
        music.PlayReload();
        Engine.Run(0.6f);
        // A second request 0.6 s after the first must not keep the reload sound playing 0.5 s
        // later.
        music.PlayReload();
        Engine.Run(0.5f);
        Assert.False(music.reload.isPlaying);
        AudioClick click = music.click.gameObject.AddComponent<AudioClick>();
        Frame();
        music.Click();
        bool clicked = music.click.isPlaying;
        music.click.Stop();
        // Stopping the click between the two calls shows AudioClick.Click starts it again by
        // itself.
        click.Click();
        Assert.True(clicked && music.click.isPlaying);
    }

    [Fact]
    public void BriefingOnAFreshGameAndTracksAfterASave()
    {
        Build();
        UIBrif brif = Make("Brif").AddComponent<UIBrif>();
        brif.brifPanel = Off("Panel");
        Frame();
        // With no save point, both the Brif panel and the level Manager's panel open, the
        // crosshair is hidden and menu music plays.
        Assert.True(brif.brifPanel.activeSelf && level.GetComponent<Manager>().brifPanel.activeSelf && !level.tpCam.IsCrosshairEnabled);
        Assert.True(AudioManager.instance.menuMusic.isPlaying);
        foreach (int save in new[] { 5, 12 })
        {
            Engine.Reset();
            PlayerPrefs.SetInt("SavePoint", save);
            Build();
            Frame();
            // Save point 5 starts on tema1 and save point 12 on tema2.
            Assert.Equal(save == 5 ? "tema1" : "tema2", AudioManager.instance.inGameMusic.clip.name);
        }
    }

    [Fact]
    public void TimerCountsDownFromFiftyAfterASave()
    {
        // Built inactive so that each later activation runs the start logic with the SavePoint set
        // at that moment; with no save the panel stays hidden.
        Timer timer = Off("Timer").AddComponent<Timer>();
        timer.gameObject.AddComponent<Text>();
        timer.timerPanel = Off("Panel");
        timer.gameOverText = Make("GameOver");
        timer.gameObject.SetActive(true);
        Assert.False(timer.timerPanel.activeSelf);
        timer.gameObject.SetActive(false);
        PlayerPrefs.SetInt("SavePoint", 1);
        timer.gameObject.SetActive(true);
        Assert.True(timer.timerPanel.activeSelf && !timer.gameOverText.activeSelf);
        Engine.Run(37.4f);
        // Counting down from 50, 37.4 seconds leave 12.6, shown as 13 ...
        Assert.Equal("13 ...", timer.GetComponent<Text>().text);
        // Thirteen more seconds pass the 50 mark, so the panel closes and the game-over text
        // shows.
        Engine.Run(13);
        Assert.True(!timer.timerPanel.activeSelf && timer.gameOverText.activeSelf);
    }

    [Fact]
    public void LogoFadesInThenOutThenLoadsTheNextScene()
    {
        GameObject logo = Off("Logo");
        UnityEngine.UI.Image image = logo.AddComponent<UnityEngine.UI.Image>();
        ScreenFader fader = logo.AddComponent<ScreenFader>();
        fader.nextLevelName = "Menu";
        // Activation starts the fade: alpha is between 0.5 and 0.9 after one second, and the next
        // scene is requested only between 6 and 7 seconds.
        logo.SetActive(true);
        Engine.Run(1);
        Assert.InRange(image.color.a, 0.5f, 0.9f);
        Engine.Run(5);
        Assert.DoesNotContain("scene Menu", Engine.Log);
        Engine.Run(1);
        Assert.Contains("scene Menu", Engine.Log);
    }

    [Fact]
    public void FighterSpeaksEveryFewSecondsWhileAlive()
    {
        // A fixed seed makes the random voice gaps repeatable.
        Random.InitState(3);
        Voices voices = Make("Fighter").AddComponent<Voices>();
        voices.gameObject.AddComponent<CharacterHealth>();
        AudioSource source = voices.gameObject.AddComponent<AudioSource>();
        voices.voices = new[] { Scenes.Clip("v1"), Scenes.Clip("v2") };
        List<float> starts = new List<float>();
        for (int i = 0; i < 3000; i++)
        {
            bool was = source.isPlaying;
            Frame();
            if (!was && source.isPlaying) starts.Add(Time.time);
            // Frame 2000 is about 40 seconds; after this killing blow no new line may start, which
            // the final check on the last start enforces.
            if (i == 2000) voices.GetComponent<CharacterHealth>().Deal(100);
        }
        Assert.InRange(starts[0], 2, 20);
        // Every gap between consecutive starts must lie between 5 and 15 seconds, with 0.1 of
        // slack.
        Assert.All(starts.Zip(starts.Skip(1), (a, b) => b - a), d => Assert.InRange(d, 4.9f, 15.1f));
        Assert.InRange(starts.Last(), 0, 40);
    }

    [Fact]
    public void InterstitialsKeepTheirCooldownsAndOnlyOneManagerStays()
    {
        AdsManager ads = Ads(Market.Amazon);
        Utils2 utils = ads.gameObject.AddComponent<Utils2>();
        AdsPeriodically periodic = ads.gameObject.AddComponent<AdsPeriodically>();
        periodic.showImmediate = true;
        periodic.timeToShowAds = 20;
        Frame();
        // The second manager must not replace the first: Instance stays the Amazon one and the
        // first object survives.
        Ads(Market.GooglePlay);
        utils.ShowAds();
        Frame();
        Assert.True(ads && AdsManager.Instance == ads && Count("ad interstitial") == 0);
        Engine.Run(1);
        // Of these two back-to-back requests only one interstitial is logged.
        utils.ShowAds();
        utils.ShowAds();
        Assert.Equal(1, Count("ad interstitial"));
        // Over the next 45 seconds exactly two more interstitials are logged.
        Engine.Run(45);
        Assert.Equal(3, Count("ad interstitial"));
        Engine.Reset();
        // A manager made with market value 2 logs nothing, even when ShowAds(0) is called on it
        // directly.
        Ads((Market)2);
        Engine.Run(2);
        AdsManager.Instance.ShowAds(0);
        Assert.Empty(Engine.Log);
    }

    [Fact]
    public void RewardedVideoGivesFiftyHealthOnlyWhenLoaded()
    {
        Build();
        AdsManager ads = Ads(Market.GooglePlay);
        Utils2 utils = ads.gameObject.AddComponent<Utils2>();
        // Before its first frame the manager has no video loaded and refuses.
        Assert.False(ads.ShowAdsReward());
        Frame();
        CharacterHealth health = player.GetComponent<CharacterHealth>();
        health.Health = 10;
        Assert.True(ads.ShowAdsReward());
        utils.ShowRewardedAds();
        // ShowAdsReward and ShowRewardedAds each log a video; 110 is 10 plus 50 for each of those
        // two.
        Assert.True(health.Health == 110 && Count("ad rewarded_video") == 2);
    }

    [Fact]
    public void AmazonSwitcherKeepsTheObjectsOfItsMarket()
    {
        foreach (Market? market in new Market?[] { Market.Amazon, Market.GooglePlay, null })
        {
            Engine.Reset();
            if (market != null) Ads(market.Value);
            AmazonSwitcher[] s = { Make("Amazon").AddComponent<AmazonSwitcher>(), Make("Other").AddComponent<AmazonSwitcher>() };
            s[0].isAmazon = true;
            Frame();
            // Only an Amazon manager keeps the isAmazon object active; Google Play or no manager
            // at all keeps only the other.
            Assert.Equal(new[] { market == Market.Amazon, market != Market.Amazon }, s.Select(x => x.gameObject.activeSelf));
        }
    }

    [Fact]
    public void ParameterBuilderChainsIntoTheCallersDictionaryAndRejectsRepeats()
    {
        Dictionary<string, object> mine = new Dictionary<string, object>();
        AnalyticsParameterBuilder builder = new AnalyticsParameterBuilder(mine).Add("a", 1).Add("b", "x");
        // Build returns the very dictionary passed in, not a copy.
        Assert.Same(mine, builder.Build());
        Assert.Equal(2, mine.Count);
        // Adding a key that is already present throws instead of overwriting.
        Assert.Throws<System.ArgumentException>(() => builder.Add("a", 2));
        Assert.Single(new AnalyticsParameterBuilder().Add("c", 3).Build());
    }
}
