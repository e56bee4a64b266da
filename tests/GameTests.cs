/*
 * Drives the game headlessly through Engine and Program, one test per job and then the rules those
 * jobs rest on, each asserting on saved values, static game state and the captured console. Each
 * test builds a fresh instance, so the constructor points saves at a new temporary folder, clears
 * the engine, redirects Console and resets the statics and environment variables that other tests
 * change. Relaunch stands in for a new start of the game on the same folder, so a value written
 * before it and read after it proves it was saved. Tests run one at a time because they share
 * static state, Console and environment variables.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job (J1–J13), then the rules the jobs rest on; each starts on an empty save folder.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Stubs report sounds, music, analytics, scene loads and Quit only as printed lines, so tests
    /// check those calls by searching this text.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// A new GUID per instance keeps each test's profile apart, so no test ever reads another's
    /// save.
    /// </summary>
    readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    public GameTests()
    {
        // Set first, so nothing in the reset or the run below can read or write the folder of an
        // earlier test.
        Application.persistentDataPath = saves;
        Engine.Reset();
        Console.SetOut(console);
        // isEN and isKongregate are statics, and J6 sets isEN to false, so both go back to a known
        // value for every test.
        Global.isEN = true;
        IndexGreatUUID.isKongregate = false;
        // Serve and J6 set these variables; clearing them keeps a later test from reaching a
        // stopped server or an old config file.
        Environment.SetEnvironmentVariable("GAME_HOSTS", null);
        Environment.SetEnvironmentVariable("UMENG_ONLINE_CONFIG", null);
    }

    public void Dispose()
    {
        if (Directory.Exists(saves)) Directory.Delete(saves, true);
    }

    /// <summary>
    /// Writes under the same key form the game and the assertions read, so a test can plant a
    /// profile value before the next Relaunch picks it up.
    /// </summary>
    static void Save<T>(T value, string tag) { ES2.Save(value, "Global.png?tag=" + tag + IndexGreatUUID.jiamistr); }

    /// <summary>A launch of the game on the test's save folder: the kept "AudioSource" object and its first frame.</summary>
    static void Relaunch()
    {
        // Clears live objects but keeps the save folder, so the launch below reads whatever
        // earlier steps saved.
        Engine.Reset();
        Engine.Load(Program.AudioObject);
        Engine.Step();
    }

    /// <summary>
    /// GetItems10 gives the count as text, so it is parsed before comparing.
    /// </summary>
    static int Count(ItemsEnum item) { return int.Parse(Global.GetItems10(item)); }

    [Fact]
    public void J1_BloodLoopScrollsAndWraps()
    {
        // Expects about 820 after one second, then a jump to between -1400 and -1300 within the
        // next 0.75 s, which a steady scroll could not reach without wrapping.
        Transform blood = Engine.Load("Blood: BloodLoop").transform;
        Engine.Run(1);
        Assert.InRange(blood.localPosition.x, 810, 830);
        Engine.Run(0.75f);
        Assert.InRange(blood.localPosition.x, -1400, -1300);
    }

    [Fact]
    public void J2_FirstFontFixRequestsOnceAndSecondDestroysItself()
    {
        // Both statics outlive earlier tests in the process; forcing isFixed false and inst null
        // makes this load behave like a first launch.
        typeof(SZUIDynamicFontProblemFix).GetField("isFixed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        typeof(SZUIDynamicFontProblemFix).GetField("inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Program.Load(Program.IndexScene);
        // Single fails if the second copy of the fix had survived instead of destroying itself.
        SZUIDynamicFontProblemFix fix = Assert.Single((SZUIDynamicFontProblemFix[])Object.FindObjectsOfType(typeof(SZUIDynamicFontProblemFix)));
        Assert.Equal("FontFix", fix.name);
        // Font.requested appends on every call, so equality with the label text means exactly one
        // request.
        Assert.Equal(fix.text.text, fix.font.requested);
        // The stub texture is 256 by 256, so this is the size the game logs.
        Assert.Contains("texture:256   256", console.ToString());
    }

    [Fact]
    public void J3_FirstLaunchBuildsAndSavesTheDefaultProfile()
    {
        Relaunch();
        Assert.NotEqual(string.Empty, PlayerPrefs.GetString("UUID"));
        // The date comes back as text and is parsed in the current culture.
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(PlayerPrefs.GetString("installDate")));
        Assert.Equal("Kreds: 19", shop.shopItemPriceLong["Life3"]);
        Assert.True(AttackValues.isinit);
        Assert.Equal(0.4f, Global.canfill["stage2"]);
        Assert.Equal(7, Global.maxChacter["stage3"]);
        Assert.Equal(new[] { 5, 5, 0 }, new[] { Count(ItemsEnum.Life), Count(ItemsEnum.LifeMax), Count(ItemsEnum.bsc) });
        Assert.Equal(1, ES2.Load<int>("Global.png?tag=LevelUnlock" + IndexGreatUUID.jiamistr));
        // The tag must not show up as plain quoted text in the save file.
        Assert.DoesNotContain("\"LevelUnlock", File.ReadAllText(Path.Combine(saves, "Global.png")));
    }

    [Fact]
    public void J4_LaterLaunchReadsTheSavedProfileAfterARegionChange()
    {
        // Launching under de-DE and reading under en-US, whose date orders differ, checks that the
        // saved install date survives the change; the finally restores the culture for later
        // tests.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        Relaunch();
        Save(7, "LevelUnlock");
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
        try { Relaunch(); } finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        Assert.Equal(DateTime.Now.Date, Global.installDate);
        Assert.Equal(7, Global.LevelUnlock);
        Assert.Equal(new[] { "Peasants", "Swordsmen", "Pikemen" }, Global.ChoosenArmy);
    }

    [Fact]
    public void J5_StartsAnalyticsAndTakesThePortalReply()
    {
        Relaunch();
        // SendMessage calls the handler on every component of the kept object; the reply
        // "42|guest1|abc" is expected to split into id, name and token.
        GameObject.Find("AudioSource").SendMessage("OnKongregateAPILoaded", "42|guest1|abc");
        Assert.Equal((42, "guest1", "abc"), (IndexGreatUUID.userId, IndexGreatUUID.username, IndexGreatUUID.gameAuthToken));
        Assert.Contains("Umeng: start app", console.ToString());
        Assert.Contains("Umeng: online config", console.ToString());
        Assert.Contains("kongregateUnitySupport.initAPI('AudioSource', 'OnKongregateAPILoaded')", console.ToString());
    }

    /// <summary>Serves every GET with reply on a local port that GAME_HOSTS gives the game's host name.</summary>
    static HttpListener Serve(string reply)
    {
        // Port 0 makes the OS pick a free port, which is released at once for HttpListener to
        // bind.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // The WWW stub rewrites this host to the local port, so the game's requests reach this
        // server.
        Environment.SetEnvironmentVariable("GAME_HOSTS", "bfb.studio.example=127.0.0.1:" + port);
        // Every request gets the same reply, whatever its path.
        System.Threading.Tasks.Task.Run(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context = server.GetContext();
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        return server;
    }

    [Theory]
    [InlineData("1\n", true)]
    [InlineData("11", false)]
    public void J6_EnglishBuildShowsBannersOnlyForExactlyOne(string reply, bool shown)
    {
        // The 0.1 s run happens inside the using so the reply arrives before the server closes;
        // the later Relaunch has no server and expects the saved flag to stand.
        using (Serve(reply))
        {
            Relaunch();
            Engine.Run(0.1f);
        }
        Assert.Equal(shown, Global.isShowBan);
        Relaunch();
        Assert.Equal(shown, Global.isShowBan);
    }

    [Fact]
    public void J6_OtherBuildsPollUmengUntilShowIsSet()
    {
        string config = Path.Combine(saves, "online.txt");
        Environment.SetEnvironmentVariable("UMENG_ONLINE_CONFIG", config);
        Global.isEN = false;
        Relaunch();
        // No config file exists yet, so a second of polling leaves banners off.
        Engine.Run(1);
        Assert.False(Global.isShowBan);
        File.WriteAllText(config, "show=1\n");
        // The new value only appears after this reload, and the game is expected to pick it up
        // within 0.2 s, proving it keeps polling.
        Umeng.Analytics.UpdateOnlineConfig();
        Engine.Run(0.2f);
        Assert.True(Global.isShowBan);
    }

    [Fact]
    public void J7_LevelSetsUpAndUnlocksInputAfterDomove()
    {
        Relaunch();
        Save(new System.Collections.Generic.List<string> { "Peasants", "Archers" }, "ChoosenArmy");
        // On stage 2 the saved army is used as is, with Coins appended.
        Program.Load(Program.LevelScene, 2);
        Assert.Equal(new[] { Chacter.Peasants, Chacter.Archers, Chacter.Coins }, BattleManager.InbattleChacter);
        Assert.Equal(10, Global.Coinsper);
        Assert.NotNull(GameObject.Find("startshanzuozi(Clone)"));
        Assert.Equal("Anchor", GameObject.Find("gameItemUI(Clone)").transform.parent.gameObject.name);
        Assert.False(JMFUtils.gm.canMove);
        // Input must still be locked at 4.3 s and open by 4.5 s.
        Engine.Run(4.3f);
        Assert.False(JMFUtils.gm.canMove);
        Engine.Run(0.2f);
        Assert.True(JMFUtils.gm.canMove);
        Assert.Contains("Music: play sounds/bgm", console.ToString());
    }

    [Fact]
    public void J7_LevelOneForcesTheStarters()
    {
        Relaunch();
        Save(new System.Collections.Generic.List<string> { "Peasants", "Archers" }, "ChoosenArmy");
        Program.Load(Program.LevelScene, 1);
        // Stage 1 ignores the saved army and uses the three starters, without the start object.
        Assert.Equal(new[] { Chacter.Peasants, Chacter.Swordsmen, Chacter.Pikemen, Chacter.Coins }, BattleManager.InbattleChacter);
        Assert.Null(GameObject.Find("startshanzuozi(Clone)"));
    }

    [Fact]
    public void J8_DoexitTurnsTheCameraOffThenDestroysTheLevel()
    {
        LevelScript level = Program.Load(Program.LevelScene, 1).GetComponent<LevelScript>();
        // 4.5 s lets the level finish its opening before the exit starts.
        Engine.Run(4.5f);
        level.doexit();
        Engine.Run(0.55f);
        // The camera is expected on at 0.55 s, off by 0.65 s while the level still lives, and the
        // level destroyed by 0.85 s; the stub's == makes a destroyed object equal null.
        Assert.True(level.gameCamera.enabled);
        Engine.Run(0.1f);
        Assert.False(level.gameCamera.enabled);
        Assert.True(level != null);
        Engine.Run(0.2f);
        Assert.True(level == null);
    }

    [Fact]
    public void J9_UpgradeOpensArmySilentlyAndSwitchesTabs()
    {
        upgradeMain upgrade = Program.Load(Program.UpgradeScene).GetComponent<upgradeMain>();
        Assert.True(upgrade.armyContainer.activeSelf);
        Assert.Equal(1, upgrade.armyBtn.GetComponent<UISprite>().alpha);
        Assert.Equal("sounds/map", GameObject.Find("AudioSource").GetComponent<AudioSource>().clip.name);
        Assert.Equal(upgrade.upcam, Global.PazzleCam);
        Assert.Null(GameObject.Find("teach4(Clone)"));
        // Moving the scroll view away from its start shows that switching tabs resets it to 0.
        upgrade.scview.transform.localPosition = new Vector3(0, 120, 0);
        upgrade.setMainMenu(UpgradeMenuenum.Items);
        Assert.Equal(new[] { false, false, true }, new[] { upgrade.armyContainer, upgrade.campContainer, upgrade.itemContainer }.Select(c => c.activeSelf));
        Assert.Equal(0.5f, upgrade.armyBtn.GetComponent<UISprite>().alpha);
        Assert.Equal(0, upgrade.scview.transform.localPosition.y);
    }

    [Fact]
    public void J9_TeachFourOnStageThreeOfThreeAndMusicKept()
    {
        Relaunch();
        // LevelNow and LevelUnlock both 3 is the case that shows the fourth lesson.
        Save(3, "LevelNow");
        Save(3, "LevelUnlock");
        Relaunch();
        // With the map music already loaded, opening the upgrade scene must not restart it; the
        // assertion covers the whole console, so neither Relaunch may print it either.
        GameObject.Find("AudioSource").GetComponent<AudioSource>().clip = GameObject.Find("AudioSource").GetComponent<AudioSourceScript>().map_music;
        Engine.Load(Program.UpgradeScene);
        Engine.Step();
        Assert.NotNull(GameObject.Find("teach4(Clone)"));
        Assert.DoesNotContain("Music: play", console.ToString());
    }

    [Fact]
    public void J10_BackLoadsTheMapAndBuyCoinsOpensTheShop()
    {
        upgradeMain upgrade = Program.Load(Program.UpgradeScene).GetComponent<upgradeMain>();
        upgrade.buyCoins();
        Assert.Equal(0, ((shop[])Object.FindObjectsOfType(typeof(shop))).Single().shopType);
        upgrade.back();
        Assert.Equal("map", Application.loadedLevelName);
    }

    [Fact]
    public void J11_WinGrantsCoinsStarsAndUnlocks()
    {
        // A win on stage 1 with 1000 and 250 is expected to give 1100 coins, two stars, best score
        // 250 and stage 2 unlocked.
        Program.Result(true, 1000, 250, null);
        Assert.Equal(1100, Count(ItemsEnum.bsc));
        Assert.Equal(("2", "250"), (Global.stars["star1"], Global.stars["maxnum1"]));
        Assert.Equal((2, 2), (Global.LevelNow, Global.LevelUnlock));
        string[] units = ((CharacterBase[])Object.FindObjectsOfType(typeof(CharacterBase))).Select(c => c.name + " " + c._CharecterStates).ToArray();
        Assert.Equal(new[] { "Camp Idle", "Peasant Win", "Knight Die", "Gate Idle" }, units);
        Assert.Contains("Kongregate: stat HighScore = 250", console.ToString());
        // Star2 shown and Star3 hidden matches the two stars saved above.
        Assert.Equal(1, GameObject.Find("Star2").GetComponent<UISprite>().alpha);
        Assert.Equal(0, GameObject.Find("Star3").GetComponent<UISprite>().alpha);
        // The relaunch checks that unlock, coins and best score were all saved.
        Relaunch();
        Assert.Equal((2, 1100, "250"), (Global.LevelUnlock, Count(ItemsEnum.bsc), Global.stars["maxnum1"]));
    }

    [Fact]
    public void J12_LossKillsOwnUnitsAndGrantsConsolation()
    {
        Program.Result(false, 1000, 50, null);
        // The first loss of 1000 gives 700 coins and counts one loss.
        Assert.Equal(700, Count(ItemsEnum.bsc));
        Assert.Equal(1, Global.fallTimes);
        string[] units = ((CharacterBase[])Object.FindObjectsOfType(typeof(CharacterBase))).Select(c => c.name + " " + c._CharecterStates).ToArray();
        Assert.Equal(new[] { "Camp Idle", "Peasant Die", "Knight Win", "Gate Idle" }, units);
        Assert.Contains("Sound: sounds/waveLose", console.ToString());
        Assert.Contains("Umeng: FailLevel 1", console.ToString());
    }

    [Fact]
    public void J13_GoUpgradeLoadsAndRestoresTheHighestCamera()
    {
        Program.Result(true, 1000, 250, "upgrade");
        Assert.Equal("upgrade", Application.loadedLevelName);
        Assert.Equal(new[] { "TkCamera" }, ((UICamera[])Object.FindObjectsOfType(typeof(UICamera))).Where(c => c.enabled).Select(c => c.name));
        Assert.False(waveDonetit.StageOver);
        Assert.Null(GameObject.Find("waveDonetit"));
    }

    [Fact]
    public void Items_WinAddsALifeOnlyUpToLifeMaxAndCountsAreSaved()
    {
        Relaunch();
        // LifeMax starts at 5, so one win after dropping to 4 restores 5 and a second win adds
        // nothing.
        Global.AddItemsCount(ItemsEnum.Life, -1);
        Relaunch();
        Assert.Equal(4, Count(ItemsEnum.Life));
        Program.Battle(0, 0).init(true);
        Assert.Equal(5, Count(ItemsEnum.Life));
        Program.Battle(0, 0).init(true);
        Assert.Equal(5, Count(ItemsEnum.Life));
    }

    [Fact]
    public void ReadSlot_DamagedOrWrongPasswordSaveFallsBackToDefaults()
    {
        Relaunch();
        Save(4, "LevelUnlock");
        string uuid = PlayerPrefs.GetString("UUID");
        // A changed UUID makes the earlier save unreadable, so LevelUnlock falls back to 1.
        PlayerPrefs.SetString("UUID", uuid + "x");
        Relaunch();
        Assert.Equal(1, Global.LevelUnlock);
        Save(4, "LevelUnlock");
        string file = Path.Combine(saves, "Global.png");
        // Save lines are key, tab, value; spoiling the item line alone resets the whole profile,
        // including the 4 just saved.
        File.WriteAllLines(file, File.ReadAllLines(file).Select(l => l.StartsWith("ItemsC\t") ? "ItemsC\tdamaged" : l));
        Relaunch();
        Assert.Equal((1, 5), (Global.LevelUnlock, Count(ItemsEnum.Life)));
    }

    [Fact]
    public void ReadSlot_MissingMarkersTurnBannersOffAndWriteFallTimes()
    {
        Relaunch();
        Save(true, "isShowBan");
        string file = Path.Combine(saves, "Global.png");
        // Removing both marker lines is expected to force banners off even though true was saved,
        // and fallTimes to be read as 0 despite the 9 in memory; the third launch shows the marker
        // was written back.
        File.WriteAllLines(file, File.ReadAllLines(file).Where(l => !l.StartsWith("adsBug101\t") && !l.StartsWith("fallTimes\t")));
        Global.fallTimes = 9;
        Relaunch();
        Assert.False(Global.isShowBan);
        Assert.Equal(0, Global.fallTimes);
        Relaunch();
        Assert.False(Global.isShowBan);
        Assert.True(ES2.Exists("Global.png?tag=adsBug101" + IndexGreatUUID.jiamistr));
    }

    [Fact]
    public void Signatures_MismatchZeroesTheValueGrantsNothingAndFreezesTime()
    {
        waveDonetit dialog = Program.Battle(1000, 250);
        // Changing MaxNum after the battle was set up breaks its match with the recorded value.
        Global.MaxNum = 251;
        JMFUtils.gm.score = 2000;
        dialog.init(true);
        Assert.Equal((0, 0, 0f), (Global.MaxNum, JMFUtils.gm.score, Time.timeScale));
        Assert.Equal(0, Count(ItemsEnum.bsc));
        // The stub Quit only prints, so the test keeps running and can check that game time stays
        // frozen.
        Assert.Contains("Application.Quit", console.ToString());
        Engine.Run(2);
        // With time scale 0 the tween never advances, so the dialog's scale stays 0 after two
        // seconds.
        Assert.Equal(0, dialog.container.transform.localScale.x);
    }

    [Fact]
    public void Signatures_LossWithBadScoreCountsNoLoss()
    {
        waveDonetit dialog = Program.Battle(1000, 0);
        // A bad score signature on a loss must neither count the loss nor grant coins.
        JMFUtils.gm.scoreSig = "bad";
        dialog.init(false);
        Assert.Equal((0, 0, 0f), (Global.fallTimes, Count(ItemsEnum.bsc), Time.timeScale));
    }

    [Fact]
    public void Coins_ReplayOfAnOlderStageIsScaledWithoutBonusAndUnlocksNothing()
    {
        Relaunch();
        Save(2, "LevelNow");
        Save(4, "LevelUnlock");
        // Replaying stage 2 with stage 4 unlocked gives 375 coins, no bonus, and leaves both
        // stages unchanged.
        waveDonetit dialog = Program.Battle(1000, 150);
        dialog.init(true);
        Assert.Equal(("375", "0", 375), (dialog.coTxt.text, dialog.AwdTxt.text, Count(ItemsEnum.bsc)));
        Assert.Equal((2, 4), (Global.LevelNow, Global.LevelUnlock));
    }

    [Theory]
    [InlineData(1, 700)]
    [InlineData(2, 1400)]
    [InlineData(5, 2100)]
    public void Coins_LossTiersFromThreeAndSixLosses(int earlierLosses, int coins)
    {
        Relaunch();
        Save(earlierLosses, "fallTimes");
        Program.Battle(1000, 0).init(false);
        Assert.Equal(coins, Count(ItemsEnum.bsc));
        Assert.Equal(earlierLosses + 1, Global.fallTimes);
    }

    [Fact]
    public void Coins_BestScoreAndStarsSavedOnlyWhenHigher()
    {
        Relaunch();
        Save(1, "LevelNow");
        Save(2, "LevelUnlock");
        Program.Battle(0, 300).init(true);
        Relaunch();
        Assert.Equal(("3", "300"), (Global.stars["star1"], Global.stars["maxnum1"]));
        // A weaker replay of 100 must not lower the 3 stars or the 300 best score.
        Program.Battle(0, 100).init(true);
        Assert.Equal("3", Global.stars["star1"]);
        Relaunch();
        Assert.Equal(("3", "300"), (Global.stars["star1"], Global.stars["maxnum1"]));
    }

    [Fact]
    public void onCloseDone_SkipsDestroyedCamerasAndRestoresTheNextHighest()
    {
        waveDonetit dialog = Program.Battle(1000, 250);
        dialog.init(true);
        // Six seconds lets the result dialog finish opening before the camera is removed.
        Engine.Run(6);
        // With TkCamera destroyed, closing is expected to skip it and enable GameCamera, the next
        // highest, where J13 restores TkCamera.
        Object.Destroy(GameObject.Find("TkCamera"));
        dialog.gomap();
        Engine.Run(0.5f);
        Assert.Equal(new[] { "GameCamera" }, ((UICamera[])Object.FindObjectsOfType(typeof(UICamera))).Where(c => c.enabled).Select(c => c.name));
        Assert.Equal("map", Application.loadedLevelName);
    }
}
