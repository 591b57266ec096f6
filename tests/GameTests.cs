/*
 * Runs the game's scripts the way the console host does: each test opens a room with Engine.Load
 * plus one frame, drives it with typed commands such as tap, wait and put, and checks objects,
 * saved prefs and printed output. The constructor points PlayerPrefs at a fresh temporary file,
 * clears the platform variable and resets the static ad count, reward timer, ad initialization and
 * joystick, so no test sees another's state. Dispose deletes the file. Tests run one at a time
 * because the engine, the prefs path and the console are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the game, each run through the rooms the host builds and its typed commands.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, which PlayerPrefs reads as no saved keys, and xUnit
    /// builds a new instance for each test.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        Environment.SetEnvironmentVariable("CLAW_PREFS", prefs);
        // Removing the variable makes Application.platform fall back to the desktop player.
        Environment.SetEnvironmentVariable("CLAW_PLATFORM", null);
        Scr_LoadAds.Ads_num = 0;
        Scr_BtnReward.Time_Reward = 0;
        Advertisement.isInitialized = false;
        UltimateJoystick.Release("Movement");
        // Registering again only overwrites the same dictionary entries.
        Rooms.Register();
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Load sends Awake; the frame after it sends Start and the first Update and moves the clock
    /// 0.02 s.
    /// </summary>
    static void Open(string room)
    {
        Engine.Load(room);
        Engine.Frame();
    }

    /// <summary>
    /// Execute prints errors instead of throwing, so a rejected command fails a test only through a
    /// later assertion.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Execute(line);
    }

    static string Printed(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Run(lines); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// GameObject.Find sees only active objects, so a hidden object makes this throw a
    /// NullReferenceException.
    /// </summary>
    static T Script<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    static string TextOf(string name) => Script<Text>(name).text;
    static string Material(GameObject go) => go.GetComponent<Renderer>().material.name;
    static T[] Children<T>(string name) where T : Component =>
        GameObject.Find(name).transform.Cast<Transform>().Select(child => child.GetComponent<T>()).ToArray();
    static Scr_Load_Doll[] Entries() => Children<Scr_Load_Doll>("View");
    static float Gold => PlayerPrefs.GetFloat("gold");

    /// <summary>
    /// Saves the gold before the room loads, then runs 50 frames (1 s); with the default 500, one
    /// lowering leaves 490.
    /// </summary>
    static Scr_Doll_Mc Cabinet(float gold = 500)
    {
        PlayerPrefs.SetFloat("gold", gold);
        Open("room_land1");
        Run("wait 1");
        return Script<Scr_Doll_Mc>("Claw");
    }

    [Fact]
    public void LoadingRoomSetsUpAdsOnPhonesAndMovesOnAfterTenSeconds()
    {
        Open("room_load");
        Assert.False(Advertisement.isInitialized);
        Environment.SetEnvironmentVariable("CLAW_PLATFORM", "IPhonePlayer");
        Open("room_load");
        Assert.True(Advertisement.isInitialized);
        // The clock is 0.02 s after Open, 9.92 s after this wait (still room_load) and 10.12 s
        // after the next, so the move falls in between.
        Run("wait 9.9");
        Assert.Equal("room_load", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("room_play", Application.loadedLevelName);
    }

    [Fact]
    public void TitleGivesStartingGoldOnlyTheFirstTime()
    {
        // With an empty prefs file the title saves 500 gold, and a saved 20 is then left as it is.
        Open("room_play");
        Assert.Equal(500, Gold);
        PlayerPrefs.SetFloat("gold", 20);
        Open("room_play");
        Assert.Equal(20, Gold);
    }

    [Fact]
    public void PlayShowsTheLoadPanelAndOpensTheCollectionASecondLater()
    {
        Open("room_play");
        // The panel is active at once, and the room changes between 0.9 and 1.1 s after the tap.
        Run("tap Canvas GotoStart");
        Assert.NotNull(GameObject.Find("Panel_load"));
        Run("wait 0.9");
        Assert.Equal("room_play", Application.loadedLevelName);
        Run("wait 0.2");
        Assert.Equal("room_collection", Application.loadedLevelName);
    }

    [Fact]
    public void RateOpensTheStorePageOnPhonesOnly()
    {
        Open("room_play");
        // On the desktop the tap prints nothing at all, not even an error.
        Assert.Equal("", Printed("tap Canvas LinkVote"));
        Environment.SetEnvironmentVariable("CLAW_PLATFORM", "Android");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.seltanor.clawhaha", Printed("tap Canvas LinkVote"));
    }

    [Fact]
    public void CollectionPagesThroughBodiesAndSwitchesKind()
    {
        Open("room_collection");
        Run("wait 0.02");
        // Page 0 lists 28 entries, one per face texture, coded kind, page and entry index: Bunny0
        // followed by 0 to 27.
        Assert.Equal(Enumerable.Range(0, 28).Select(i => "Bunny0" + i), Entries().Select(e => e.txt_code.text));
        Assert.Null(GameObject.Find("btn_left"));
        Run("tap Canvas Btn_RIGHT", "wait 0.02");
        // One right arrow gives page 1, so the entry at index 5 reads Bunny15.
        Assert.Equal("Bunny15", Entries()[5].txt_code.text);
        Assert.NotNull(GameObject.Find("btn_left"));
        Run("tap Canvas Btn_DollName Cat", "wait 0.02");
        Assert.Equal(28, Entries().Length);
        // Switching kind goes back to page 0, which hides the left arrow again.
        Assert.Equal("Cat05", Entries()[5].txt_code.text);
        Assert.Null(GameObject.Find("btn_left"));
    }

    [Fact]
    public void CollectionEntryShowsACaughtDollAndBlacksOutAnUncaughtOne()
    {
        // A saved count's key is kind, page, underscore, entry, so Bunny0_5 belongs to page 0,
        // index 5.
        PlayerPrefs.SetInt("Bunny0_5", 2);
        Open("room_collection");
        Run("wait 0.02");
        var caught = Entries()[5];
        Assert.Equal(new[] { "bunny_texture[0]", "face_texture[5]", "Bunny05", "2" },
            new[] { Material(caught.objbody), Material(caught.objface), caught.txt_code.text, caught.txt_num.text });
        var uncaught = Entries()[4];
        Assert.Equal(new[] { "black", "black", "Bunny04", "" },
            new[] { Material(uncaught.objbody), Material(uncaught.objface), uncaught.txt_code.text, uncaught.txt_num.text });
    }

    [Fact]
    public void CollectionArrowsStopAtTheFirstAndLastPage()
    {
        Open("room_collection");
        var collection = Script<Scr_Load_Collection>("Canvas");
        Run("tap Canvas Btn_LEFT");
        Assert.Equal(0, collection.pages);
        // Each kind has 14 body textures, so pages run 0 to 13 and the 14th right tap changes
        // nothing.
        for (int i = 0; i < 14; i++) Run("tap Canvas Btn_RIGHT");
        Assert.Equal(13, collection.pages);
        Assert.Null(GameObject.Find("btn_right"));
        Run("tap Canvas Btn_LEFT");
        Assert.Equal(12, collection.pages);
        Assert.NotNull(GameObject.Find("btn_right"));
    }

    [Fact]
    public void DetailPanelShowsACaughtDollAndCloses()
    {
        PlayerPrefs.SetInt("Bear0_3", 4);
        Open("room_collection");
        // #3 counts from 0, so the fourth Bear entry opens: page 0, face 3, matching the saved
        // Bear0_3.
        Run("tap Canvas Btn_DollName Bear", "wait 0.02", "tap Panel_Bear(Clone)#3 Btn_ShowDoll", "wait 0.02");
        var status = Script<Scr_Show_Status>("Panel_Show_Status(Clone)");
        Assert.True(status.objBear.active);
        Assert.False(status.objCat.active || status.objBunny.active);
        var mesh = status.objBear.transform.GetChild(1);
        Assert.Equal("bear_texture[0]", Material(mesh.GetChild(0).gameObject));
        Assert.Equal("face_texture[3]", Material(mesh.GetChild(1).gameObject));
        Assert.Equal(("Bear03", "4"), (status.text_name.text, status.text_num.text));
        Assert.InRange(status.objBear.GetComponent<Animator>().integers["animation"], 1, 19);
        Run("tap Panel_Show_Status(Clone) BTNDestroy");
        Assert.Null(GameObject.Find("Panel_Show_Status(Clone)"));
    }

    [Fact]
    public void DetailPanelOpensNothingOnAnUncaughtEntryOrOverAnOpenPanel()
    {
        PlayerPrefs.SetInt("Bunny0_1", 1);
        Open("room_collection");
        Run("tap Panel_Bunny(Clone)#0 Btn_ShowDoll");
        Assert.Null(GameObject.Find("Panel_Show_Status(Clone)"));
        Run("tap Panel_Bunny(Clone)#1 Btn_ShowDoll", "tap Panel_Bunny(Clone)#1 Btn_ShowDoll");
        // The canvas holds View, Arrows and one status panel, 3 children in all, so the second tap
        // added no second panel.
        Assert.Equal(3, GameObject.Find("Canvas").transform.GetChildCount());
    }

    [Fact]
    public void SetIntNeedsANumberAfterTheKey()
    {
        PlayerPrefs.SetInt("Cat0_0", 1);
        Open("room_collection");
        Run("tap Canvas Btn_DollName Cat", "tap Panel_Cat(Clone)#0 Btn_ShowDoll", "wait 0.02");
        var status = Script<Scr_Show_Status>("Panel_Show_Status(Clone)");
        // Called directly, not through tap, so the exception reaches Assert.Throws instead of
        // being printed by Execute.
        Assert.Throws<IndexOutOfRangeException>(() => status.SetInt("animation"));
        Assert.Throws<FormatException>(() => status.SetInt("animation;x"));
    }

    [Fact]
    public void CollectionGoesOnToTheMapsOrBackToTheTitle()
    {
        Open("room_collection");
        Run("tap Canvas StartGame");
        Assert.Equal("room_mode", Application.loadedLevelName);
        Open("room_collection");
        Run("tap Canvas Btn_Back");
        Assert.Equal("room_play", Application.loadedLevelName);
    }

    [Fact]
    public void MapChoiceSavesTheMapAndOpensTheCabinet()
    {
        Open("room_mode");
        var mode = Script<Scr_Mode>("Canvas");
        // Called directly with no frame end, so the panel can be checked before EndFrame on the
        // next-but-one line loads the cabinet.
        mode.Btn_Map("land3");
        Assert.True(mode.Panel_load.active);
        Engine.EndFrame();
        // The chosen map opens room_land1 and lives on only in the saved map key.
        Assert.Equal(("room_land1", "land3"), (Application.loadedLevelName, PlayerPrefs.GetString("map")));
        Open("room_mode");
        Run("tap Canvas Btn_Back");
        Assert.Equal("room_collection", Application.loadedLevelName);
    }

    [Fact]
    public void PrizeSetFitsTheSavedMap()
    {
        PlayerPrefs.SetString("map", "land4");
        Open("room_land1");
        Assert.Equal(7f, GameObject.Find("Claw").transform.position.y);
        var dolls = Children<Scr_Doll>("set_doll4(Clone)");
        Assert.NotEmpty(dolls);
        foreach (var doll in dolls)
        {
            // For land4 every doll's body index lies in 8 to 10, and its materials match its kind,
            // body and face numbers.
            Assert.InRange(doll.NumBody, 8, 10);
            Assert.Equal(doll.NameObj.ToLower() + "_texture[" + doll.NumBody + "]", Material(doll.objbody));
            Assert.Equal("face_texture[" + doll.NumFace + "]", Material(doll.objface));
        }
    }

    [Fact]
    public void PrizeSetForAMissingOrUnknownMap()
    {
        Open("room_land1");
        // No saved map gives set 1, and an unknown name such as land9 gives set 6.
        Assert.NotNull(GameObject.Find("set_doll1(Clone)"));
        PlayerPrefs.SetString("map", "land9");
        Open("room_land1");
        Assert.NotNull(GameObject.Find("set_doll6(Clone)"));
    }

    [Fact]
    public void ClawSteersDescendsGripsAndCarriesToTheBox()
    {
        var claw = Cabinet();
        Run("joy 1 0", "wait 1", "joy");
        // One second at full right moves the claw from x 0 to 2, which is 0.04 a frame.
        Assert.Equal(2f, claw.transform.position.x);
        Run("tap Claw MC_DOWN", "wait 1");
        // A lowering costs 10 gold, and one second later the claw is near height 6, down from 7.
        Assert.Equal(490, Gold);
        Assert.InRange(claw.transform.position.y, 5.9f, 6.1f);
        Run("wait 19");
        // After 20 s in all the claw is within 0.3 of the box point at (1.5, 4, 1.5), and the ad
        // count has risen to 1.
        Assert.True(Vector3.Distance(claw.transform.position, GameObject.Find("Point_Doll_BOx").transform.position) < 0.3f);
        Assert.Equal(1, Scr_LoadAds.Ads_num);
        Run("tap Claw MC_DOWN");
        Assert.Equal(480, Gold);
    }

    [Fact]
    public void ClawIgnoresALoweringBelowTenGold()
    {
        var claw = Cabinet(9);
        Run("tap Claw MC_DOWN", "wait 1");
        Assert.Equal((9f, 7f), (Gold, claw.transform.position.y));
    }

    [Fact]
    public void ASecondLoweringGripsAtOnce()
    {
        var claw = Cabinet();
        Run("tap Claw MC_DOWN", "wait 1", "tap Claw MC_DOWN");
        float height = claw.transform.position.y;
        Run("wait 1");
        // The second tap stops the descent, so the height holds for the next second, and 2.1 s
        // later the claw has moved to positive x.
        Assert.Equal(height, claw.transform.position.y);
        Run("wait 2.1");
        Assert.True(claw.transform.position.x > 0);
    }

    /// <summary>How far the arms turn in half a second of gripping, with the claw low at x, z.</summary>
    static float ArmsTurnWhileGripping(float x, float z)
    {
        var claw = Cabinet();
        // At height 1.3 the arm cubes start at 1.0, 0.7 and 0.4, inside the 0 to 1 height of the
        // dolls' boxes; the first reading comes 10 frames after the tap.
        Run("put Claw " + x + " 1.3 " + z, "tap Claw MC_DOWN", "wait 0.2");
        float before = claw.doll_mc1.transform.localRotation.eulerAngles.y;
        Run("wait 0.5");
        return claw.doll_mc1.transform.localRotation.eulerAngles.y - before;
    }

    [Fact]
    public void ArmsCloseOnFreeCubesAndBackOffADoll()
    {
        // Away from the dolls the first arm's y angle grows, and at the center it shrinks.
        Assert.True(ArmsTurnWhileGripping(2, -2) > 0);
        Assert.True(ArmsTurnWhileGripping(0, 0) < 0);
    }

    [Fact]
    public void LaserCostsOneGoldAndHidesOnLowering()
    {
        var claw = Cabinet();
        Run("tap Claw MC_Lecer");
        // The laser costs 1 gold and shows the leser object.
        Assert.Equal((499f, true), (Gold, claw.leser.active));
        Run("tap Claw MC_DOWN");
        Assert.False(claw.leser.active);
    }

    [Fact]
    public void CatchCountsTheDollAndTheCollectionShowsIt()
    {
        Cabinet();
        var cat = Script<Scr_Doll>("Cat");
        (cat.NumBody, cat.NumFace) = (1, 12);
        // This is the Hold box's center, so the next frame's trigger pass counts Cat1_12 as 1 and
        // the doll is gone.
        Run("put Cat 1.5 0.5 1.5", "wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("Cat1_12"));
        Assert.Null(GameObject.Find("Cat"));
        Open("room_collection");
        // Body 1 is page 1, one right arrow away, and face 12 is entry 12.
        Run("tap Canvas Btn_DollName Cat", "tap Canvas Btn_RIGHT", "wait 0.02");
        Assert.Equal("1", Entries()[12].txt_num.text);
        for (int i = 1; i < 11; i++) Run("tap Canvas Btn_RIGHT");
        Run("wait 0.02");
        // Ten more arrows reach page 11, whose entry 2 was never caught.
        Assert.False(Entries()[2].chk);
    }

    [Fact]
    public void CatchAddsOneToAnEarlierCount()
    {
        Cabinet();
        var bear = Script<Scr_Doll>("Bear");
        // The key comes from the doll's own body and face numbers, and a saved 1 becomes 2 after
        // the catch.
        string key = "Bear" + bear.NumBody + "_" + bear.NumFace;
        PlayerPrefs.SetInt(key, 1);
        Run("put Bear 1.5 0.5 1.5", "wait 0.02");
        Assert.Equal(2, PlayerPrefs.GetInt(key));
    }

    [Theory]
    [InlineData("UI_BTN_CamearaR", "Cam2", false)]
    [InlineData("UI_BTN_CamearaL", "Cam3", false)]
    [InlineData("UI_BTN_CamearaT", "Cam4", true)]
    [InlineData("UI_BTN_CamearaBACK", "Cam1", true)]
    public void CameraButtonsSwitchTheCameraAndPanels(string button, string camera, bool controls)
    {
        Cabinet();
        var ui = Script<Scr_UI_Game>("Canvas");
        Run("tap Canvas " + button);
        Assert.Equal(new[] { camera }, new[] { ui.Cam1, ui.Cam2, ui.Cam3, ui.Cam4 }.Where(c => c.active).Select(c => c.name));
        // Panel_Cam shows for any camera but Cam1, and the control panels show only for the top
        // view and for going back.
        Assert.Equal((camera != "Cam1", controls, controls), (ui.Panel_Cam.active, ui.Panel_Control.active, ui.Panel_ControlMove.active));
    }

    [Fact]
    public void GoldTextFollowsTheGold()
    {
        Cabinet();
        Assert.Equal("500", TextOf("text_gold"));
        PlayerPrefs.SetFloat("gold", 300);
        Run("wait 1");
        // A changed saved gold shows within a second of frames, while a laser tap updates the text
        // at once, from 300 to 299.
        Assert.Equal("300", TextOf("text_gold"));
        Run("tap Claw MC_Lecer");
        Assert.Equal("299", TextOf("text_gold"));
    }

    [Fact]
    public void RewardWaitsForTheCooldownThenGivesGold()
    {
        Scr_BtnReward.Time_Reward = 2;
        Cabinet();
        // With a 2 s cooldown the timer reads 1 after the cabinet's first second and 0 a second
        // later; a tap before then opens no panel.
        Assert.Equal("1", TextOf("text_time"));
        Run("tap Btn_Reward Btn_Ads_reward");
        Assert.Null(GameObject.Find("Panel_Reward"));
        Run("wait 1", "tap Btn_Reward Btn_Ads_reward");
        Assert.Equal("0", TextOf("text_time"));
        Assert.NotNull(GameObject.Find("Panel_Reward"));
        Run("tap ADS_Unity Show_Ads_reward");
        // The reward ad adds 100 gold (500 to 600), restarts the cooldown at 300 and closes the
        // panel.
        Assert.Equal((600f, 300), (Gold, Scr_BtnReward.Time_Reward));
        Assert.Null(GameObject.Find("Panel_Reward"));
        Run("tap ADS_Unity Show_Panel_Reward", "tap ADS_Unity Show_Ads_cancel");
        Assert.Null(GameObject.Find("Panel_Reward"));
    }

    [Fact]
    public void InterstitialShowsOnTheCallsItsCountPicks()
    {
        Environment.SetEnvironmentVariable("CLAW_PLATFORM", "Android");
        Cabinet();
        // ToArray enumerates once, so the taps run in order and each index names its tap: only the
        // 5th and 10th show a video.
        var shown = Enumerable.Range(1, 10).Where(i => Printed("tap ADS_Unity Show_Ads_popup").Contains("shown video")).ToArray();
        Assert.Equal(new[] { 5, 10 }, shown);
    }

    [Fact]
    public void InterstitialShowsNothingBeforeTheAdsAreReady()
    {
        Cabinet();
        // On the desktop the ads are never initialized, so even eight taps, past the 5th, print no
        // show.
        Assert.DoesNotContain("shown", Printed(Enumerable.Repeat("tap ADS_Unity Show_Ads_popup", 8).ToArray()));
    }

    [Fact]
    public void BackFromTheCabinetOpensTheMaps()
    {
        Cabinet();
        Run("tap Canvas Btn_Back");
        Assert.Equal("room_mode", Application.loadedLevelName);
    }
}
