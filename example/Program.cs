/*
 * The start: a console host that does the engine's part. It builds each scene's objects as the
 * Unity scene holds them, drives frames with the stand-in's frame loop, and plays the page's
 * portal reply and the player's clicks and battle result from its command line:
 *   index [reply] | level N | result win|lose SCORE MAXNUM [map|upgrade] |
 *   upgrade [army|camp|items] [back|buycoins]
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Each command is its own process run, so the static fields of Global, BattleManager and the rest
/// start at their defaults every time.
/// </summary>
public static class Program
{
    /// <summary>The "AudioSource" object that is kept across scenes; its IndexGreatUUID loads the profile.</summary>
    public const string AudioObject = @"
AudioSource: AudioSource AudioSourceScript AudioLib IndexGreatUUID
AudioSource.map_music = sounds/map
AudioSource.player = AudioSource
AudioSource.audioLib = AudioSource
AudioSource.bgm = sounds/bgm
AudioSource.waveWinSd = sounds/waveWin
AudioSource.waveLoseSd = sounds/waveLose
AudioSource.ENKInOutSd = sounds/ENKInOut
AudioSource.levelsAudio = sounds/star1, sounds/star2, sounds/star3
";

    /// <summary>
    /// FontFix and FontFix2 carry the same font and text, and Index counts how many
    /// SZUIDynamicFontProblemFix components are left four seconds after loading.
    /// </summary>
    public const string IndexScene = @"
FontFix: SZUIDynamicFontProblemFix
FontFix2: SZUIDynamicFontProblemFix
Blood: UISprite BloodLoop
FontFix.font = fonts/main
FontFix.text = Localization
FontFix2.font = fonts/main
FontFix2.text = Localization
";

    /// <summary>
    /// GameCamera and Board are children of Level, so destroying Level takes them too, because
    /// Engine.Destroy recurses into children. TkCamera.BlurOptimized.enabled uses the three-part
    /// form so the value lands on BlurOptimized and not on the first component of TkCamera with
    /// that field. Board.score1star to score3star go to WinningConditions, the component of Board
    /// that has those fields.
    /// </summary>
    public const string LevelScene = @"
Level: LevelScript
GameCamera < Level: Camera UICamera
Board < Level: GameManager WinningConditions
TkCamera: Camera tk2dCamera UICamera BlurOptimized
Anchor < TkCamera: tk2dCameraAnchor
Level.tkcamera = TkCamera
Level.tk2danchor = Anchor
Level.gameManager = Board
Level.winning = Board
Level.gameCamera = GameCamera
Level.tk2dcam = TkCamera
TkCamera.depth = 1
TkCamera.BlurOptimized.enabled = false
Board.audioScript = AudioSource
Board.score1star = 100
Board.score2star = 200
Board.score3star = 300
";

    /// <summary>A few units of both sides on the battle field.</summary>
    public const string Units = @"
Camp: CharacterBase SkeletonAnimation
Peasant: CharacterBase SkeletonAnimation
Knight: CharacterBase SkeletonAnimation
Gate: CharacterBase SkeletonAnimation
Camp.mylayer = 12
Camp.thisCharacater = Camp
Camp.HPValueBase = 500
Camp.anima = Camp
Peasant.mylayer = 12
Peasant.thisCharacater = Peasants
Peasant.HPValueBase = 60
Peasant.anima = Peasant
Knight.mylayer = 14
Knight.thisCharacater = ENK
Knight.HPValueBase = 80
Knight.anima = Knight
Gate.mylayer = 14
Gate.thisCharacater = EGate
Gate.HPValueBase = 900
Gate.anima = Gate
";

    /// <summary>
    /// Each tab button carries a UISprite, and Upgrade later takes the selected tab to be the first
    /// button whose sprite alpha is 1.
    /// </summary>
    public const string UpgradeScene = @"
Upgrade: upgradeMain
ArmyBtn < Upgrade: UISprite UpgradeMenuBtn
CampBtn < Upgrade: UISprite UpgradeMenuBtn
ItemBtn < Upgrade: UISprite UpgradeMenuBtn
ArmyContainer < Upgrade: UIWidget
CampContainer < Upgrade: UIWidget
ItemContainer < Upgrade: UIWidget
ScrollView < Upgrade: UIScrollView
UpCam < Upgrade: Camera UICamera
Upgrade.armyBtn = ArmyBtn
Upgrade.campBtn = CampBtn
Upgrade.itemBtn = ItemBtn
Upgrade.armyContainer = ArmyContainer
Upgrade.campContainer = CampContainer
Upgrade.itemContainer = ItemContainer
Upgrade.scview = ScrollView
Upgrade.upcam = UpCam
";

    /// <summary>
    /// The first argument picks the command, and a missing one gives null and falls through to the
    /// usage text. level and result index args directly, so a short command line throws
    /// IndexOutOfRangeException and a word where a number belongs throws FormatException.
    /// </summary>
    public static void Main(string[] args)
    {
        switch (args.FirstOrDefault())
        {
            case "index": Index(args.ElementAtOrDefault(1)); break;
            case "level": Level(int.Parse(args[1])); break;
            // Any word other than win counts as a loss. For example, "result win 250 3 map" passes
            // win true, score 250, maxNum 3 and click "map".
            case "result": Result(args[1] == "win", int.Parse(args[2]), int.Parse(args[3]), args.ElementAtOrDefault(4)); break;
            case "upgrade": Upgrade(args.ElementAtOrDefault(1), args.ElementAtOrDefault(2)); break;
            default: Console.WriteLine("usage: index [reply] | level N | result win|lose SCORE MAXNUM [map|upgrade] | upgrade [army|camp|items] [back|buycoins]"); break;
        }
    }

    /// <summary>Loads the kept "AudioSource" object (and with it the profile), then the scene, and runs its first frame.</summary>
    public static GameObject Load(string scene, int level = 0)
    {
        // The kept object is built first so that scene fields naming AudioSource, such as
        // Board.audioScript, resolve through GameObject.Find when the scene text is read.
        Engine.Load(AudioObject);
        // The map scene sets the stage the player picked.
        if (level > 0) Global.LevelNow = level;
        // LevelNow is set before the scene is built, so Awake methods see the chosen stage, for
        // example GameManager signing its starting score with the level.
        GameObject root = Engine.Load(scene);
        // One Step runs Start and then the first Update of each enabled component on an active
        // object. It also resumes coroutines from Awake that yielded null.
        Engine.Step();
        return root;
    }

    public static void Index(string reply)
    {
        // This is read before Load, since loading runs the profile code that may store a UUID. An
        // empty saved value is taken as a first launch.
        bool first = PlayerPrefs.GetString("UUID") == string.Empty;
        Load(IndexScene);
        Console.WriteLine((first ? "First launch, new UUID " : "Saved profile, UUID ") + Global.UUID + ", installed " + Global.installDate.ToShortDateString());
        Console.WriteLine("Prices: " + string.Join(", ", shop.shopItemPriceLong.Select(p => p.Key + " " + p.Value)));
        Console.WriteLine("Stages: " + string.Join(", ", Global.canfill.Keys.Select(s => s + " fill " + Global.canfill[s] + " cap " + Global.maxChacter[s])));
        // The reply is delivered like the page's portal callback, by SendMessage to the kept
        // object, and only when one was given on the command line.
        if (reply != null) GameObject.Find("AudioSource").SendMessage("OnKongregateAPILoaded", reply);
        Transform blood = GameObject.Find("Blood").transform;
        // Eight runs of 0.5 s, 30 frames each at 1/60 s, sample the Blood sprite's x over four
        // seconds.
        for (int i = 0; i < 8; i++)
        {
            Engine.Run(0.5f);
            Console.WriteLine("BloodLoop x " + blood.localPosition.x.ToString("0"));
        }
        Console.WriteLine("Font fixers left: " + Object.FindObjectsOfType(typeof(SZUIDynamicFontProblemFix)).Length);
        Profile();
    }

    public static void Level(int n)
    {
        // The returned root is Level, the first object line of LevelScene, so its LevelScript is
        // found directly.
        LevelScript level = Load(LevelScene, n).GetComponent<LevelScript>();
        Console.WriteLine("Roster: " + string.Join(" ", BattleManager.InbattleChacter) + "; coin rate " + Global.Coinsper
            + "; startshanzuozi " + (GameObject.Find("startshanzuozi(Clone)") != null));
        Console.WriteLine("canMove " + JMFUtils.gm.canMove);
        // 4.5 s is 270 frames. canMove is printed before and after so the report shows whether the
        // board unlocked in that time.
        Engine.Run(4.5f);
        Console.WriteLine("canMove after 4.5 s " + JMFUtils.gm.canMove);
        // After doexit, 0.65 s (39 frames) and then 0.2 s (12 frames) more pass, sampling the game
        // camera and then the level object between them.
        level.doexit();
        Engine.Run(0.65f);
        Console.WriteLine("game camera on after 0.65 s " + level.gameCamera.enabled);
        Engine.Run(0.2f);
        Console.WriteLine("level exists after 0.85 s " + (level != null));
    }

    /// <summary>Plays a battle of the saved stage to its end and opens the end-of-stage dialog, as the battle does.</summary>
    public static waveDonetit Battle(int score, int maxNum)
    {
        // The unit text is appended so the four fighters join the level scene. mylayer 12 is
        // Chacter.Camp and 14 is Chacter.Enemy, which puts Camp and Peasant on one side and Knight
        // and Gate on the other.
        Load(LevelScene + Units);
        Engine.Run(4.5f);
        // The battle keeps its score and MaxNum signed as it counts them.
        JMFUtils.gm.score = score;
        // For level 3 and score 250 the hashed text is "2503sc", and MaxNum 4 at level 3 hashes
        // "43". These are the same pairings GameManager.Awake and BattleManager.initBattle use.
        JMFUtils.gm.scoreSig = Global.Items_getMd5(score.ToString(), Global.LevelNow + "sc");
        Global.MaxNum = maxNum;
        Global.MaxNumT = Global.Items_getMd5(maxNum.ToString(), Global.LevelNow.ToString());
        // The dialog is only instantiated here; Result calls init with the outcome afterwards.
        return ((GameObject)Object.Instantiate(Resources.Load("UI/waveDonetit"))).GetComponent<waveDonetit>();
    }

    public static void Result(bool win, int score, int maxNum, string click)
    {
        waveDonetit dialog = Battle(score, maxNum);
        // Coins are read before init, so the printed line shows the change the dialog made.
        string coins = Global.GetItems10(ItemsEnum.bsc);
        int level = Global.LevelNow;
        dialog.init(win);
        // 6 s is 360 frames. Step advances time by FrameTime × timeScale, so if the dialog sets
        // Time.timeScale to 0, WaitForSeconds coroutines stop advancing.
        Engine.Run(6);
        Console.WriteLine("Coins " + coins + " -> " + Global.GetItems10(ItemsEnum.bsc) + " (score " + dialog.coTxt.text + ", bonus " + dialog.AwdTxt.text + ", total " + dialog.ToTxt.text + ")");
        // The stars table is keyed "star" or "maxnum" plus the stage, such as "star3". A key that
        // is not there throws KeyNotFoundException.
        Console.WriteLine("Stage " + level + ": stars " + Global.stars["star" + level] + ", best " + Global.stars["maxnum" + level]);
        Console.WriteLine("Units: " + string.Join(", ", Object.FindObjectsOfType(typeof(CharacterBase)).Cast<CharacterBase>().Select(c => c.name + " " + c._CharecterStates)));
        Console.WriteLine("Dialog camera depth " + dialog.uic.GetComponent<Camera>().depth + "; time scale " + Time.timeScale);
        Profile();
        // Without a click the run ends after the report, and any click other than map goes to the
        // upgrade screen.
        if (click == null) return;
        if (click == "map") dialog.gomap(); else dialog.goUpgrade();
        Engine.Run(0.5f);
        Console.WriteLine("Cameras on: " + string.Join(", ", Object.FindObjectsOfType(typeof(UICamera)).Cast<UICamera>().Where(c => c.enabled).Select(c => c.name))
            + "; StageOver " + waveDonetit.StageOver + "; dialog exists " + (dialog != null) + "; scene " + Application.loadedLevelName);
    }

    public static void Upgrade(string tab, string click)
    {
        upgradeMain upgrade = Load(UpgradeScene).GetComponent<upgradeMain>();
        if (tab != null)
        {
            upgrade.scview.transform.localPosition = new Vector3(0, 120, 0);
            // Tab names are parsed ignoring case, so "army" and "ARMY" both give
            // UpgradeMenuenum.Army. An unknown name throws ArgumentException.
            upgrade.setMainMenu((UpgradeMenuenum)Enum.Parse(typeof(UpgradeMenuenum), tab, true));
        }
        // First throws if no button is at alpha 1, and Single throws unless exactly one container
        // is active, so the report itself checks that one tab is showing. clip?.name prints empty
        // when no clip is set.
        Console.WriteLine("Selected " + new[] { upgrade.armyBtn, upgrade.campBtn, upgrade.itemBtn }.First(b => b.GetComponent<UISprite>().alpha == 1).name
            + ", showing " + new[] { upgrade.armyContainer, upgrade.campContainer, upgrade.itemContainer }.Single(c => c.activeSelf).name
            + ", scroll y " + upgrade.scview.transform.localPosition.y + ", music " + GameObject.Find("AudioSource").GetComponent<AudioSource>().clip?.name
            + ", PazzleCam " + Global.PazzleCam.name + ", teach4 " + (GameObject.Find("teach4(Clone)") != null));
        // Only "back" and "buycoins" act; any other click does nothing.
        if (click == "back") upgrade.back();
        if (click == "buycoins")
        {
            upgrade.buyCoins();
            // Only the first shop found is read, and with none the index on the empty array
            // throws.
            Console.WriteLine("Shop opened with shopType " + ((shop)Object.FindObjectsOfType(typeof(shop))[0]).shopType);
        }
    }

    static void Profile()
    {
        // GetItems10 decodes each disguised count and throws if ItemsC holds no entry for that
        // item.
        Console.WriteLine("Profile: LevelNow " + Global.LevelNow + ", LevelUnlock " + Global.LevelUnlock
            + ", lives " + Global.GetItems10(ItemsEnum.Life) + "/" + Global.GetItems10(ItemsEnum.LifeMax) + ", coins " + Global.GetItems10(ItemsEnum.bsc)
            + ", isShowBan " + Global.isShowBan + ", fallTimes " + Global.fallTimes + ", user " + IndexGreatUUID.userId + " " + IndexGreatUUID.username);
    }
}
