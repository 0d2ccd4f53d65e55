/*
 * Drives the menu through MenuScene as a player would, then checks the panels shown, the saved
 * PlayerPrefs, the camera audio, the menu's static choices and the lines the ad and NGUI stubs
 * print. Each test begins with Open, which writes the PlayerPrefs file, rebuilds the scene, can
 * replace the ads JSON before JsonParsing reads it, and runs two frames. Messages then go in
 * through MenuScene.Send, and each one is followed by a second of game time. Console output is
 * captured in printed, so tests can count the ad and NGUI lines.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the scene, PlayerPrefs and the menu's statics are shared.
public class MenuTests
{
    /// <summary>
    /// Every Console write of the test goes here, the stubs' ad lines among them; xUnit builds a
    /// new instance for each test, so each test starts with an empty writer.
    /// </summary>
    readonly StringWriter printed = new StringWriter();

    public MenuTests() => Console.SetOut(printed);

    // Builds the scene from the given PlayerPrefs file and ads JSON (else the shipped one) and starts it.
    static MenuScene Open(string prefs = "", string ads = null)
    {
        // Overwrites the shared PlayerPrefs file in the working directory; the default empty text
        // leaves no keys, so every GetInt reads 0 until the menu writes one.
        File.WriteAllText(PlayerPrefs.FileName, prefs);
        var scene = new MenuScene();
        // Must happen before Frames, because JsonParsing reads AdsJson only in its Start on the
        // first frame.
        if (ads != null)
            GameObject.Find("JsonParsing").GetComponent<JsonParsing>().AdsJson = new TextAsset(ads);
        scene.Frames(0);
        return scene;
    }

    /// <summary>
    /// Looked up each time because every new MenuScene makes a new camera; MenuScene tags it
    /// MainCamera so this search finds it.
    /// </summary>
    static AudioSource CameraAudio => GameObject.FindGameObjectWithTag("MainCamera").audio;

    static void Send(MenuScene scene, params string[] lines)
    {
        foreach (string line in lines)
            scene.Send(line);
    }

    [Fact]
    public void StartWritesDefaultsAndShowsSavedState()
    {
        // Entries are separated by \n because the stub PlayerPrefs reads one key=value pair per
        // line.
        MenuScene scene = Open("TotalCoins=450\nPlayer2=1");
        NguiMainContorller menu = scene.Menu;

        // The file had no Music or MusicStatus, so these values of 1 are defaults written during
        // the menu's Start.
        Assert.Equal(1, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicStatus"));
        Assert.Equal("450", menu.CoinsPlayer.text);
        Assert.True(menu.AudioOnButton.activeSelf && menu.AudioOnLbl.activeSelf);
        Assert.False(menu.AudioOffButton.activeSelf || menu.AudioOffLbl.activeSelf || CameraAudio.mute);
        Assert.Equal(1, menu.Music.value);
        Assert.Equal(1, CameraAudio.volume);
        // With Player2=1 only the second lock is hidden, so lock i follows the key Player(i+1).
        Assert.Equal(new[] { true, false, true, true }, menu.spritesLocks.Select(l => l.activeSelf));
        Assert.Contains("AdMob: interstitial requested", printed.ToString());
        Assert.Contains("Unity Ads: initialised", printed.ToString());
    }

    [Fact]
    public void StartWithMusicOffShowsOffButtonAndMutes()
    {
        MenuScene scene = Open("MusicStatus=0\nMusic=0.3");

        Assert.True(scene.Menu.AudioOffButton.activeSelf && scene.Menu.AudioOffLbl.activeSelf);
        Assert.False(scene.Menu.AudioOnButton.activeSelf || scene.Menu.AudioOnLbl.activeSelf);
        Assert.True(CameraAudio.mute);
        Assert.Equal(0.3f, CameraAudio.volume);
        Assert.Equal(0.3f, scene.Menu.Music.value);
    }

    [Fact]
    public void CoinLabelFollowsTotalCoinsEveryFrame()
    {
        MenuScene scene = Open();
        PlayerPrefs.SetInt("TotalCoins", 90);
        scene.Frames(0);

        Assert.Equal("90", scene.Menu.CoinsPlayer.text);
    }

    static void AssertThereAndBack(MenuScene scene, string open, string close, GameObject panel, GameObject from)
    {
        scene.Send(open);
        Assert.True(panel.activeSelf, open);
        Assert.False(from.activeSelf, open);
        scene.Send(close);
        Assert.False(panel.activeSelf, close);
        Assert.True(from.activeSelf, close);
    }

    [Fact]
    public void MainMenuPanelsOpenAndReturn()
    {
        MenuScene scene = Open();
        NguiMainContorller menu = scene.Menu;

        AssertThereAndBack(scene, "PlayButton", "PlayButtonRev", menu.MapPannel, menu.MenuPannel);
        AssertThereAndBack(scene, "NewsButton", "NewsButtonRev", menu.NewsPannel, menu.MenuPannel);
        AssertThereAndBack(scene, "HelpButton", "HelpButtonRev", menu.HelpPannel, menu.MenuPannel);
        AssertThereAndBack(scene, "SettingButton", "SettingButtonRev", menu.SettingPannel, menu.MenuPannel);
        AssertThereAndBack(scene, "ShowStorePannel", "HideStorePannel", menu.StorePannel, menu.MenuPannel);
    }

    [Fact]
    public void SettingsPanelsOpenAndReturn()
    {
        MenuScene scene = Open();
        NguiMainContorller menu = scene.Menu;
        scene.Send("SettingButton");

        AssertThereAndBack(scene, "ShowAudioPannel", "HideAudioPannel", menu.Setting_inner_Audio, menu.SettingPannel);
        AssertThereAndBack(scene, "ShowControlPannel", "HideControlPannel", menu.ControlsPannel, menu.SettingPannel);
        AssertThereAndBack(scene, "ShowLanguagesPannel", "HideLanguagesPannel", menu.LanguagesPannel, menu.SettingPannel);
        AssertThereAndBack(scene, "ShowConnectPannel", "HideConnectPannel", menu.ConnectPannel, menu.SettingPannel);
        AssertThereAndBack(scene, "ShowHelpPannel", "HideHelpPannel", menu.HelpPannell, menu.SettingPannel);
    }

    [Fact]
    public void MusicSliderSavesLevelAndSetsVolume()
    {
        Open().Send("Music=0.4");

        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.4f, CameraAudio.volume);
    }

    [Fact]
    public void MusicOffIsSavedAndHonouredAtNextStart()
    {
        Open().Send("AudioOff");
        Assert.True(CameraAudio.mute);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicStatus"));

        var scene = new MenuScene();
        // The file is not rewritten, so this new scene reads the MusicStatus=0 that AudioOff
        // saved.
        scene.Frames(0);
        Assert.True(CameraAudio.mute && scene.Menu.AudioOffButton.activeSelf);

        scene.Send("AudioON");
        Assert.False(CameraAudio.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("MusicStatus"));
    }

    [Fact]
    public void GameModeSetsModeCurrent()
    {
        MenuScene scene = Open();
        scene.Send("TournmentMode");
        Assert.Equal(1, NguiMainContorller.ModeCurrent);
        scene.Send("KnockOutMode");
        Assert.Equal(3, NguiMainContorller.ModeCurrent);
    }

    [Fact]
    public void RaceSetUpScreensGoForwardAndBack()
    {
        MenuScene scene = Open();
        NguiMainContorller menu = scene.Menu;
        scene.Send("PlayButton");

        AssertThereAndBack(scene, "SelectionScreen", "RevSelectionScreen", menu.TournmentScreen, menu.MapPannel);
        // AssertThereAndBack leaves the map panel shown, so SelectionScreen is sent again to move
        // on.
        scene.Send("SelectionScreen");
        AssertThereAndBack(scene, "SelectJokie", "RevSelectJokie", menu.HorseSelection, menu.TournmentScreen);
        scene.Send("SelectJokie");
        scene.Send("HorseeSelection");
        Assert.True(menu.HorseSelection.activeSelf && !menu.jokieSelection.activeSelf);
        // Split gives one more part than there are matches, so a result of 2 means the centring
        // line was printed twice in this test.
        Assert.Equal(2, printed.ToString().Split("NGUI: list centred on Item01").Length - 1);
        scene.Send("RevHorseeSelection");
        Assert.True(menu.TournmentScreen.activeSelf && !menu.HorseSelection.activeSelf);
        scene.Send("SelectJokie");
        AssertThereAndBack(scene, "LapsSelection", "RevLapsSelection", menu.lapsSelection, menu.HorseSelection);
    }

    [Fact]
    public void DifficultySetsDefaultLapsAndTintsItsTexture()
    {
        MenuScene scene = Open();
        var gold = new Color32(234, 191, 62, 255);
        var white = new Color32(255, 255, 255, 255);
        string[] buttons = { "SelectEasy", "SelectMedium", "SelectHard" };
        // Default laps per difficulty are 1, 1 and 2, and only the chosen texture is tinted
        // 234,191,62; the other two stay white.
        int[] laps = { 1, 1, 2 };

        for (int mode = 0; mode < 3; mode++)
        {
            scene.Send(buttons[mode]);
            Assert.Equal(mode + 1, NguiMainContorller.ModeSelected);
            Assert.Equal(laps[mode], NguiMainContorller.LapsSelected);
            for (int i = 0; i < 3; i++)
                Assert.Equal(i == mode ? gold : white, scene.Menu.SeletionMode[i].GetComponent<UITexture>().color);
        }
    }

    [Fact]
    public void LapsComeFromTheCurrentDifficultysLabel()
    {
        MenuScene scene = Open();
        // Label text "03" becomes 3 laps, so a leading zero is accepted.
        Send(scene, "SelectEasy", "SelectedList0=03", "LapsSelectionn");
        Assert.Equal(3, NguiMainContorller.LapsSelected);
        Send(scene, "SelectHard", "SelectedList2=06", "LapsSelectionn");
        Assert.Equal(6, NguiMainContorller.LapsSelected);
    }

    [Fact]
    public void OtherLapTextOrAnotherDifficultysLabelKeepsTheDefault()
    {
        MenuScene scene = Open();
        // Neither "03" on Medium's own label nor changes to the other two labels move LapsSelected
        // off Medium's default of 1.
        Send(scene, "SelectMedium", "SelectedList1=03", "SelectedList0=02", "SelectedList2=04", "LapsSelectionn");
        Assert.Equal(1, NguiMainContorller.LapsSelected);
    }

    [Fact]
    public void TappingARiderChoosesItOnlyWhenUnlocked()
    {
        // Only Player3 is owned. Tapping JokieFour selects 3, the locked JokieTwo leaves that
        // choice alone, and JokieOne gives 0.
        MenuScene scene = Open("Player3=1");
        scene.Send("JokieFour");
        Assert.Equal(3, NguiMainContorller.JokieNo);
        scene.Send("JokieTwo");
        Assert.Equal(3, NguiMainContorller.JokieNo);
        scene.Send("JokieOne");
        Assert.Equal(0, NguiMainContorller.JokieNo);
    }

    [Fact]
    public void BuyingUnlocksTheRiderLastTappedAtItsPrice()
    {
        string[] riders = { "JokieTwo", "Jokiethree", "JokieFour", "JokieFive" };
        // Prices for riders two to five. Starting with the price plus 50 coins leaves exactly 50,
        // and the purchase sets Player(i+1) to 1 and hides lock i.
        int[] prices = { 200, 300, 400, 400 };

        for (int i = 0; i < 4; i++)
        {
            MenuScene scene = Open("TotalCoins=" + (prices[i] + 50));
            Send(scene, riders[i], "BuyOne");
            Assert.Equal("50", scene.Menu.CoinsPlayer.text);
            Assert.Equal(1, PlayerPrefs.GetInt("Player" + (i + 1)));
            Assert.False(scene.Menu.spritesLocks[i].activeSelf);
            Assert.Equal(0, NguiMainContorller.JokieNo);
        }
    }

    [Fact]
    public void BuyingWithTooFewCoinsOrAnOwnedRiderTakesNoCoins()
    {
        MenuScene scene = Open("TotalCoins=350");
        Send(scene, "JokieFour", "BuyOne");
        Assert.Equal(350, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Player3"));
        Assert.True(scene.Menu.spritesLocks[2].activeSelf);

        // Player1=1 marks JokieTwo as owned, so buying it again leaves all 350 coins.
        Send(Open("TotalCoins=350\nPlayer1=1"), "JokieTwo", "BuyOne");
        Assert.Equal(350, PlayerPrefs.GetInt("TotalCoins"));
    }

    [Fact]
    public void PracticeLoadsAtOnceAndRaceOneSecondLater()
    {
        Open().Send("LoadPracticeMode");
        Assert.Equal("practice", Application.loadedLevelName);

        MenuScene scene = Open();
        scene.Menu.SendMessage("LoadGame");
        // Frames(0.5f) runs 7 frames, which is 0.7 s. That is too early for Hud, but after the
        // next 7 frames, at 1.4 s in all, Hud has loaded.
        scene.Frames(0.5f);
        Assert.Equal("", Application.loadedLevelName);
        scene.Frames(0.5f);
        Assert.Equal("Hud", Application.loadedLevelName);
    }

    [Fact]
    public void InterstitialsShowOnSelectionAndOnLoading()
    {
        foreach (string button in new[] { "PlayButton", "SelectJokie", "LapsSelection", "LoadPracticeMode", "LoadGame" })
        {
            Open().Send(button);
            // Only output since this iteration's scene initialised Unity Ads is checked, because
            // lines from earlier iterations stay in printed.
            string shown = printed.ToString().Split("Unity Ads: initialised").Last();
            // AdMob shows its loaded interstitial and at once requests the next one;
            // ReplaceLineEndings lets the check hold with CRLF output too.
            Assert.Contains("AdMob: interstitial shown\nAdMob: interstitial requested\n", shown.ReplaceLineEndings("\n"));
            // The Unity ad is not ready yet, and when the game starts it comes after the load.
            Assert.Contains("Unity Ads: ad shown", shown.Split("AdMob: interstitial requested").Last());
        }
    }

    [Fact]
    public void OnlySwitchesSetToOneShowAnAd()
    {
        // AMinterstitial_onselection set to "0" shows no AdMob ad on selection, and
        // SAinterstitial_onloading is missing, which leaves it null and shows none on loading.
        MenuScene scene = Open("", "{ \"AMinterstitial_onselection\": \"0\", \"SAinterstitial_onselection\": \"1\", \"AMinterstitial_onloading\": \"1\" }");
        scene.Send("PlayButton");
        Assert.Contains("Unity Ads: ad shown", printed.ToString());
        Assert.DoesNotContain("AdMob: interstitial shown", printed.ToString());

        scene.Send("LoadPracticeMode");
        Assert.Contains("AdMob: interstitial shown", printed.ToString());
        // Over both messages, exactly one Unity ad is shown, and it comes from the selection
        // switch.
        Assert.Single(printed.ToString().Split("Unity Ads: ad shown").Skip(1));
    }
}
