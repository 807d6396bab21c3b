/*
 * Drives the game's title screen through Session and checks both the host's printed lines and the
 * values in GameData afterwards. The tests cover the title panel and its music, the new-game
 * prompt and opening pages, continuing from a save folder, the paid save slot, memories of cleared
 * endings, config switches, achievements, and the share and link buttons. Each test builds its own
 * Session, and some give a second session the first one's save folder to see state carried across.
 * GameData.Instance is static and shared by the whole run, with parallel test runs turned off for
 * the assembly. Each test ends by checking that no printed line began with "error:".
 */
using System.IO;
using System.Linq;
using Xunit;

public class TitleTests
{
    /// <summary>
    /// Prefix of the title's button group; each test appends a button name to it.
    /// </summary>
    const string Btn = "UICanvas/TitlePrefab/Other/BtnGroup/";

    [Fact]
    public void StartShowsTheTitleWithItsMusic()
    {
        var s = new Session();
        // Before any wait the canvas still shows LOADING, and the title panel only appears after
        // four waits.
        Assert.Contains("LOADING", s.Play("show UICanvas"));
        string shown = s.Play("wait 4\nshow");
        Assert.Contains("TitlePrefab", shown);
        // Start and Memory are off on this new, empty save folder, whereas the continue test below
        // sees Start enabled once a game was saved there.
        Assert.Contains("Start off", shown);
        Assert.Contains("Memory off", shown);
        Assert.Contains("BGM playing 001", shown);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void NewGameAsksFirstAndNoKeepsTheTitle()
    {
        var s = Session.AtTitle();
        s.Play("tap " + Btn + "NewGame");
        // NO has to close the prompt without starting anything; the second round then shows that
        // YES begins the alley opening event.
        Assert.Contains("NewGamePop", s.Play("show UICanvas/TitlePrefab"));
        s.Play("tap UICanvas/TitlePrefab/NewGamePop/NO");
        Assert.DoesNotContain("NewGamePop", s.Play("show UICanvas/TitlePrefab"));
        string started = s.Play("tap " + Btn + "NewGame\ntap UICanvas/TitlePrefab/NewGamePop/YES\nwait 3");
        Assert.Contains("スタートイベント：EVENT_ALLEY_OPENING", started);
        Assert.Contains("PREFAB_OPENING", s.Play("show SpecialCanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheOpeningPagesTurnAndItsEndStartsTheRoomMusic()
    {
        var s = Session.AtTitle();
        s.Play("tap " + Btn + "NewGame\ntap UICanvas/TitlePrefab/NewGamePop/YES\nwait 6");
        // The first opening page lists no Skip; after two Next taps the third page, op_03, shows
        // Skip, and tapping it ends the opening.
        Assert.DoesNotContain("  Skip", s.Play("show SpecialCanvas/PREFAB_OPENING"));
        string turned = s.Play("tap SpecialCanvas/PREFAB_OPENING/Next\nwait 3\ntap SpecialCanvas/PREFAB_OPENING/Next\nwait 2");
        Assert.Contains("sound: 008", turned);
        string page = s.Play("show SpecialCanvas/PREFAB_OPENING");
        Assert.Contains("[op_03]", page);
        Assert.Contains("Skip", page);
        Assert.Contains("sound: 504", s.Play("tap SpecialCanvas/PREFAB_OPENING/Skip\nwait 2"));
        Assert.DoesNotContain("PREFAB_OPENING", s.Play("show SpecialCanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ContinueResumesTheSavedSceneWithItsHeader()
    {
        // The first session only leaves its game in the folder; the second session reads that
        // folder, so its title offers Start.
        var first = Session.NewGame();
        var s = Session.AtTitle(first.SaveFolder);
        Assert.DoesNotContain("Start off", s.Play("show UICanvas/TitlePrefab"));
        s.Play("tap " + Btn + "Start\nwait 3");
        string header = s.Play("show UICanvas/Header");
        Assert.Contains("Stage [place_alley_eng]", header);
        // The header lists no Save here; the paid test below sets IsPurchaseAds before it uses the
        // header's Save button.
        Assert.DoesNotContain("Save", header);
        Assert.Contains("[item_sketchbook]", s.Play("show UICanvas/ItemFooter"));
        Assert.DoesNotContain("TitlePrefab", s.Play("show UICanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void LoadIsBehindThePurchase()
    {
        var s = Session.AtTitle();
        s.Play("tap " + Btn + "Load");
        // Without the purchase, Load opens NotPurchaseSavePop; Shop leads on to HintPop, and NO
        // leaves no pop on the canvas at all.
        Assert.Contains("NotPurchaseSavePop", s.Play("show UICanvas/TitlePrefab"));
        s.Play("tap UICanvas/TitlePrefab/NotPurchaseSavePop/Shop");
        Assert.Contains("HintPop", s.Play("show UICanvas"));
        s.Play("tap UICanvas/HintPop/Close\ntap " + Btn + "Load\ntap UICanvas/TitlePrefab/NotPurchaseSavePop/NO");
        Assert.DoesNotContain("Pop", s.Play("show UICanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void PaidSaveAndLoadRestoreTheSlot()
    {
        var s = Session.NewGame();
        // Set straight on GameData so that the paid path opens without going through the shop.
        GameData.Instance.IsPurchaseAds = true;
        s.BackToTitle();
        // No slot file has been written yet, so loading shows SaveLoadErrorPop.
        s.Play("tap " + Btn + "Load\ntap UICanvas/TitlePrefab/SavedataLoadPop/YES");
        Assert.Contains("SaveLoadErrorPop", s.Play("show UICanvas"));
        s.Play("tap UICanvas/SaveLoadErrorPop/Close\ntap " + Btn + "Start\nwait 3");
        s.Play("tap UICanvas/Header/Save\ntap UICanvas/SavePop/NO");
        // Answering NO must write nothing; only YES creates slotdata.xml in the session's folder.
        Assert.False(File.Exists(Path.Combine(s.SaveFolder, "slotdata.xml")));
        s.Play("wait 1\ntap UICanvas/Header/Save\ntap UICanvas/SavePop/YES");
        Assert.True(File.Exists(Path.Combine(s.SaveFolder, "slotdata.xml")));
        // Changed in memory after the save, so the load can be seen to bring back SCENE_ALLEY_1,
        // while the count of 3 is expected to remain after loading.
        GameData.Instance.SceneString = "SCENE_ALLEY_FIRST";
        GameData.Instance.AddFreeMagatama(3);
        s.Play("wait 1");
        s.BackToTitle();
        s.Play("tap " + Btn + "Load\ntap UICanvas/TitlePrefab/SavedataLoadPop/YES\nwait 3");
        Assert.Equal("SCENE_ALLEY_1", GameData.Instance.SceneString);
        Assert.Equal(3, GameData.Instance.GetAllMagatama());
        Assert.Contains("Stage [place_alley_eng]", s.Play("show UICanvas/Header"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void MemoriesReplayAClearedEnding()
    {
        var first = Session.AtTitle();
        // Ending 2 is marked cleared, and a second session on the same folder lists memory 2
        // enabled and memory 1 off.
        GameData.Instance.SetEdCleared("2");
        var s = Session.AtTitle(first.SaveFolder);
        s.Play("tap " + Btn + "Memory");
        string memories = s.Play("show UICanvas/TitlePrefab/Memories");
        Assert.Contains("1 \"Memories No.1\" off", memories);
        // The appended newline lets the check match memory 2's entry even when it is the last
        // line; the entry must end right after its title, with no "off".
        Assert.Contains("2 \"Memories No.2\"\n", memories + "\n");
        s.Play("tap UICanvas/TitlePrefab/Memories/Group/2\nwait 1");
        Assert.Contains("[ed2_1]", s.Play("show SpecialCanvas/PREFAB_ENDING"));
        // Six rounds of waiting and Next page through the ending; the extra wait then lets it
        // close and the title music play again.
        for (int i = 0; i < 6; i++) s.Play("wait 4\ntap SpecialCanvas/PREFAB_ENDING/Next");
        s.Play("wait 1");
        Assert.DoesNotContain("PREFAB_ENDING", s.Play("show SpecialCanvas"));
        Assert.Contains("BGM playing 001", s.Play("show SoundManager"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ConfigSwitchesMusicAndGoesBackToTheTitle()
    {
        var s = Session.AtTitle();
        s.Play("tap " + Btn + "Config\ntap UICanvas/TitlePrefab/ConfigPop/BGM/Btn");
        // The first BGM tap sets IsBGM false, changes the button's label and stops the music; the
        // second tap turns it back on before SE is switched off.
        Assert.False(GameData.Instance.IsBGM);
        Assert.Contains("Btn [byn_off_english]", s.Play("show UICanvas/TitlePrefab/ConfigPop"));
        Assert.DoesNotContain("playing", s.Play("show SoundManager"));
        s.Play("tap UICanvas/TitlePrefab/ConfigPop/BGM/Btn\ntap UICanvas/TitlePrefab/ConfigPop/SE/Btn");
        Assert.True(GameData.Instance.IsBGM);
        Assert.False(GameData.Instance.IsSE);
        Assert.Contains("BGM playing 001", s.Play("show SoundManager"));
        // On the title, BackTitle reports that it cannot be tapped.
        Assert.Contains("not interactable", s.Play("tap UICanvas/TitlePrefab/ConfigPop/BackTitle"));
        s.Play("tap UICanvas/TitlePrefab/ConfigPop/Close");
        Assert.DoesNotContain("ConfigPop", s.Play("show UICanvas"));

        var g = Session.NewGame();
        // In game, NO on TopPop keeps the config open; Close then removes it.
        g.Play("tap UICanvas/Header/Config\ntap UICanvas/ConfigPop/BackTitle\ntap UICanvas/ConfigPop/TopPop/NO");
        Assert.Contains("ConfigPop", g.Play("show UICanvas"));
        g.Play("tap UICanvas/ConfigPop/Close");
        Assert.DoesNotContain("ConfigPop", g.Play("show UICanvas"));
        g.Play("wait 1");
        g.BackToTitle();
        Assert.Contains("TitlePrefab", g.Play("show UICanvas"));
        Assert.Empty(g.Errors);
    }

    [Fact]
    public void AchievementsUnlockedInPlayShowFromTheTitle()
    {
        var s = Session.NewGame();
        s.Door(Session.Alley + "EVENT_ALLEY_TO_PARK");
        // Tapping the park's bird unlocks achievement 1 within seven waits, and the title's
        // Achievement button later reports it.
        Assert.Contains("achievement: 1", s.Play("tap PanoramaView/TOUCH_PARK_1/EVENT_PARK_BIRD\nwait 7"));
        s.BackToTitle();
        Assert.Contains("achievements shown: 1", s.Play("tap " + Btn + "Achievement"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ShareAndLinksOpenTheirPages()
    {
        var s = Session.AtTitle();
        // Each share button logs an analytics event and then opens its page or its share line.
        string shared = s.Play("tap " + Btn + "SNS\ntap UICanvas/TitlePrefab/SNSPop/Twitter\ntap UICanvas/TitlePrefab/SNSPop/Line");
        Assert.Contains("analytics: share Twitter", shared);
        Assert.Contains("url: http://twitter.com/intent/tweet?text=", shared);
        Assert.Contains("analytics: share Line", shared);
        Assert.Contains("line: ", shared);
        string links = s.Play("tap UICanvas/TitlePrefab/SNSPop/Close\ntap " + Btn + "Portal\ntap " + Btn + "Promo");
        // Portal and Promo open fixed addresses, as do the tips and mail entries of the hint pop
        // reached through Load and Shop.
        Assert.Contains("url: https://studio.example/portal/public/index/?from=cat", links);
        Assert.Contains("url: https://twitter.com/studio_example", links);
        string hints = s.Play("tap " + Btn + "Load\ntap UICanvas/TitlePrefab/NotPurchaseSavePop/Shop\ntap UICanvas/HintPop/List/TipsEnglish\ntap UICanvas/HintPop/List/Mail");
        Assert.Contains("url: http://hints.example/hints/public/index/index.php", hints);
        Assert.Contains("url: mailto:support%40contact.example", hints);
        Assert.Empty(s.Errors);
    }
}
