/*
 * Plays scripted sessions through the header menus and related popups: the file list and its sort
 * screen, hints opened by a reward movie, the morning-to-evening time change, a magatama pickup,
 * ambient room sounds, event popups and the tap particle effect. Each test starts its own Session,
 * sends newline-separated tap, wait, show, drag and touch commands through Play, and asserts on
 * the returned text and on GameData.Instance. Steps within a test depend on their order, because
 * later taps rely on flags, items and open popups that earlier steps leave behind. Every test
 * except the last also expects Errors to be empty at the end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameMenuTests
{
    const string A = Session.Alley;
    /// <summary>
    /// Path prefix of the sort screen inside the file popup; it ends in a slash so child names such
    /// as PREFAB_TUTORIAL_7 or GROUP_GRILLED/ can be appended directly.
    /// </summary>
    const string Sort = "UICanvas/FilePop/SortScreen/";

    /// <summary>
    /// Opens the header file menu, picks list entry no and presses the search button on that
    /// entry's content; in FilesAreListedReadAndSorted the same search tap leads to the sort screen
    /// checked under Sort.
    /// </summary>
    static void OpenFile(Session s, int no)
    {
        s.Play("wait 1\ntap UICanvas/Header/File\ntap UICanvas/FilePop/List/" + no + "\ntap UICanvas/FilePop/Content/Image/Search");
    }

    [Fact]
    public void FilesAreListedReadAndSorted()
    {
        var s = Session.NewGame();
        // Collects files before the menu is opened: the house letter shows file_grilled_fish_1 in
        // GetItem, and the radio and roof-sky visits come before the list check that expects
        // file_grilled_fish_3.
        s.Door(A + "EVENT_ALLEY_TO_HOUSE");
        s.Play("tap PanoramaView/TOUCH_HOUSE_1/EVENT_HOUSE_LETTER\ntap EventCanvas/PREFAB_FULL_TEXT/Next\nwait 2");
        Assert.Contains("Image [file_grilled_fish_1]", s.Play("show UICanvas/GetItem"));
        s.Play("wait 4");
        s.Door("PanoramaView/TOUCH_HOUSE_1/EVENT_HOUSE_TO_ALLEY");
        s.Door(A + "EVENT_ALLEY_TO_BUSSTOP");
        s.Play("tap PanoramaView/TOUCH_BUSSTOP_1/EVENT_BUSSTOP_RADIO\nwait 6");
        s.Door("PanoramaView/TOUCH_BUSSTOP_1/EVENT_BUSSTOP_TO_ALLEY");
        s.Door(A + "EVENT_ALLEY_TO_ROOF");
        s.Play("tap PanoramaView/TOUCH_ROOF_1/EVENT_ROOF_SKY\ntap UICanvas/PREFAB_BACK_TITLE_POP/YES\nwait 4");

        // The list shows a Checked file_new mark on unread entries; opening entry 1 and going back
        // removes that mark, so reading an entry clears its new flag.
        s.Play("tap UICanvas/Header/File");
        string list = s.Play("show UICanvas/FilePop/List");
        Assert.Contains("Image [file_grilled_fish_3]", list);
        Assert.Contains("Checked [file_new]", list);
        s.Play("tap UICanvas/FilePop/List/1");
        Assert.Contains("Image [file_grilled_fish_1]", s.Play("show UICanvas/FilePop/Content"));
        s.Play("tap UICanvas/FilePop/Content/Back");
        Assert.DoesNotContain("Checked", s.Play("show UICanvas/FilePop/List/1"));
        s.Play("tap UICanvas/FilePop/List/1\ntap UICanvas/FilePop/Content/Image/Search");
        Assert.Contains("PREFAB_TUTORIAL_7", s.Play("show " + Sort));
        // Both tutorial prefabs are tapped through before any taps on the grilled-fish group.
        s.Play("tap " + Sort + "PREFAB_TUTORIAL_7\ntap " + Sort + "PREFAB_TUTORIAL_8");
        string g = Sort + "GROUP_GRILLED/";
        // Each pair moves an image into a frame: image 1 goes to frame 1, image 3 to frame 2 and
        // image 2 to frame 3. After this order, frame 1 shows a turn control, and tapping it turns
        // the frame to file_sort_face_1.
        foreach (var (image, frame) in new[] { (1, 1), (3, 2), (2, 3) })
        {
            s.Play("tap " + g + "Images/" + image + "\ntap " + g + "Frame/" + frame);
        }
        Assert.Contains("Turn [file_sort_turn]", s.Play("show " + g + "Frame/1"));
        s.Play("tap " + g + "Frame/1\nwait 1");
        Assert.Contains("Panel [file_sort_face_1]", s.Play("show " + g + "Frame/1"));
        // Back leaves the sort screen and Close removes FilePop, so UICanvas no longer lists it.
        s.Play("tap " + Sort + "Back\ntap UICanvas/FilePop/Close");
        Assert.DoesNotContain("FilePop", s.Play("show UICanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheMapsInTheRightOrderPointToThePolice()
    {
        var s = Session.NewGame();
        // Opens the alley box, selects footer slot 2 and uses it on the mailbox, as in
        // ItemsAreGotSelectedUsedAndListed; the police notice visit follows, and
        // EventPopupsCloseOrAnswer shows that this visit grants file_map2.
        s.Play("tap " + A + "EVENT_ALLEY_BOX\nwait 5\ntap UICanvas/ItemFooter/Content/2\ntap " + A + "EVENT_ALLEY_MAILBOX\nwait 4");
        s.Door(A + "EVENT_ALLEY_TO_POLICE");
        s.Play("tap PanoramaView/TOUCH_POLICE_1/EVENT_POLICE_NOTICE\nwait 4\ntap UICanvas/PREFAB_POLICE_NOTICE/Close\nwait 1");
        s.Door("PanoramaView/TOUCH_POLICE_1/EVENT_POLICE_TO_ALLEY");
        s.Door(A + "EVENT_ALLEY_TO_PARK");
        s.Play("tap PanoramaView/TOUCH_PARK_1/EVENT_PARK_BIRD\nwait 6");
        OpenFile(s, 1);
        s.Play("tap " + Sort + "PREFAB_TUTORIAL_7\ntap " + Sort + "PREFAB_TUTORIAL_8");
        string g = Sort + "GROUP_POLICE/";
        // A wrong placement (image 2 into frame 1) leaves frame 1's Panel inactive, so a
        // mismatched image is not shown in the frame.
        s.Play("tap " + g + "Images/2\ntap " + g + "Frame/1");
        Assert.Contains("no active object", s.Play("show " + g + "Frame/1/Panel"));
        // Placing image i into frame i for i = 1, 2, 3 is the accepted order; it opens
        // MapSortCompPop and sets FLG_COMP_MAP_TO_POLICE.
        for (int i = 1; i <= 3; i++) s.Play("tap " + g + "Images/" + i + "\ntap " + g + "Frame/" + i);
        Assert.Contains("MapSortCompPop", s.Play("show " + Sort));
        Assert.True(GameData.Instance.GetEventFlg("FLG_COMP_MAP_TO_POLICE"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void HintsOpenAfterTheMovieAndCloseAgain()
    {
        var s = Session.NewGame();
        s.Play("tap UICanvas/Header/Hint");
        string list = s.Play("show UICanvas/HintPop/List");
        // At a new game, only the alley hint is listed; the key hint appears only after the box
        // event below.
        Assert.Contains("\"Hint: Alley\"", list);
        Assert.DoesNotContain("What the key opens", list);
        Assert.Contains("TipsEnglish", list);
        // The first open of hint 1 plays a reward movie and releases the hint in GameData. A
        // second open of the same hint, after Back, must not play the movie again.
        string opened = s.Play("tap UICanvas/HintPop/List/HintList/Content/1");
        Assert.Contains("ad: reward movie played", opened);
        Assert.Contains("Look around the Alley carefully.", s.Play("show UICanvas/HintPop/Contents"));
        Assert.True(GameData.Instance.IsHintRelease("1"));
        s.Play("tap UICanvas/HintPop/Contents/Back");
        Assert.DoesNotContain("reward movie", s.Play("tap UICanvas/HintPop/List/HintList/Content/1"));
        // After closing the hints, the alley box event runs before the menu is reopened, and this
        // progress adds the key hint to the list.
        s.Play("tap UICanvas/HintPop/Close\nwait 1\ntap " + A + "EVENT_ALLEY_BOX\nwait 5\ntap UICanvas/Header/Hint");
        Assert.Contains("What the key opens", s.Play("show UICanvas/HintPop/List"));
        s.Play("tap UICanvas/HintPop/Close");
        Assert.DoesNotContain("HintPop", s.Play("show UICanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TimeMovesOnFromMorningToEvening()
    {
        var s = Session.NewGame();
        // At the start the Time button shows off; it turns on only after the clock event's
        // time-zone popup has been shown and closed.
        Assert.Contains("Time [head_btn_time_01_eng] off", s.Play("show UICanvas/Header"));
        s.Play("tap " + A + "EVENT_ALLEY_CLOCK\nwait 1");
        Assert.Contains("PREFAB_TIME_ZONE_POP", s.Play("show UICanvas"));
        s.Play("tap UICanvas/PREFAB_TIME_ZONE_POP/Close");
        Assert.DoesNotContain("Time [head_btn_time_01_eng] off", s.Play("show UICanvas/Header"));
        s.Play("tap UICanvas/Header/Time");
        Assert.Contains("from morning to evening", s.Play("show UICanvas/TimePop"));
        // Confirming the time change plays an interstitial movie, sets TimeZone to evening and its
        // flag, shows the afternoon_over overlay and switches the room track to 506. Afterwards
        // the Time button is back to off.
        string changed = s.Play("tap UICanvas/TimePop/YES\nwait 4");
        Assert.Contains("ad: interstitial movie played", changed);
        Assert.Equal(define.TimeZoneEvening, GameData.Instance.TimeZone);
        Assert.True(GameData.Instance.GetEventFlg("FLG_CHANGE_TIMEZONE_EVENING"));
        Assert.Contains("Image [afternoon_over]", s.Play("show TimeZoneCanvas"));
        Assert.Contains("Room playing 506", s.Play("show SoundManager"));
        Assert.Contains("Time [head_btn_time_01_eng] off", s.Play("show UICanvas/Header"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void AMagatamaFloatsAwayAndCountsOnce()
    {
        var s = Session.NewGame();
        // One tap spawns a GET_MAGATAMA clone and a sound, raises the total to 1 and sets a flag
        // named after the tapped object. The clone is expected to be gone after 1.5 units of
        // waiting.
        string got = s.Play("tap " + A + "MAGATAMA_ALLEY_1\nshow");
        Assert.Contains("GET_MAGATAMA(Clone)", got);
        Assert.Contains("sound: 107", got);
        Assert.Equal(1, GameData.Instance.GetAllMagatama());
        Assert.True(GameData.Instance.GetEventFlg("MAGATAMA_ALLEY_1"));
        Assert.DoesNotContain("GET_MAGATAMA", s.Play("wait 1.5\nshow"));
        // The collected object is disabled, so tapping it again leaves the total at 1.
        Assert.Contains("disabled", s.Play("tap " + A + "MAGATAMA_ALLEY_1"));
        Assert.Equal(1, GameData.Instance.GetAllMagatama());
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void RoomsPlayAmbientSoundsWhenTouchIsFree()
    {
        var s = Session.InWarehouse();
        s.Door("PanoramaView/TOUCH_WAREHOUSE_1/EVENT_WAREHOUSE_TO_PLAYROOM");
        // After a 61-unit wait with nothing touched, either of two sounds counts as a pass; the
        // full output is passed as the assertion message so a failure shows what was heard.
        string heard = s.Play("wait 61");
        Assert.True(heard.Contains("sound: 303") || heard.Contains("sound: 310"), heard);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void EventPopupsCloseOrAnswer()
    {
        var s = Session.NewGame();
        s.Door(A + "EVENT_ALLEY_TO_POLICE");
        const string P = "PanoramaView/TOUCH_POLICE_1/";
        // The notice popup must wait 4 units before Close removes it; closing it is what the test
        // expects to have archived file_map2.
        s.Play("tap " + P + "EVENT_POLICE_NOTICE\nwait 1");
        Assert.Contains("\"A poster about a lost cat.\"", s.Play("show UICanvas/PREFAB_POLICE_NOTICE"));
        s.Play("wait 4\ntap UICanvas/PREFAB_POLICE_NOTICE/Close");
        Assert.DoesNotContain("PREFAB_POLICE_NOTICE", s.Play("show UICanvas"));
        Assert.True(GameData.Instance.GetArchiveData("file_map2"));
        s.Play("wait 1\ntap " + P + "EVENT_POLICE_MAP\nwait 1");
        Assert.Contains("\"You found the way to the roof.\"", s.Play("show UICanvas/PREFAB_MAP_UNLOCK"));
        s.Play("tap UICanvas/PREFAB_MAP_UNLOCK/Close\ntap " + P + "EVENT_POLICE_DESK\nwait 1");
        // The save tutorial popup blocks touch until its Close is tapped.
        Assert.False(GameData.Instance.CanTouchFlg);
        s.Play("tap UICanvas/PREFAB_SAVE_TUTORIAL/Close");
        Assert.True(GameData.Instance.CanTouchFlg);
        s.Door(P + "EVENT_POLICE_TO_ALLEY");
        s.Door(A + "EVENT_ALLEY_TO_ROOF");
        s.Play("tap PanoramaView/TOUCH_ROOF_1/EVENT_ROOF_STAIRS\nwait 1");
        Assert.Contains("\"Go back to the alley?\"", s.Play("show UICanvas/PREFAB_MOVE_CONFIRM"));
        // Answering NO keeps touch enabled and stays on the roof; the same stairs event answered
        // YES then returns to the alley, as shown by the header's stage image.
        s.Play("tap UICanvas/PREFAB_MOVE_CONFIRM/NO\nwait 1");
        Assert.True(GameData.Instance.CanTouchFlg);
        s.Play("tap PanoramaView/TOUCH_ROOF_1/EVENT_ROOF_STAIRS\nwait 1\ntap UICanvas/PREFAB_MOVE_CONFIRM/YES\nwait 3");
        Assert.Contains("Stage [place_alley_eng]", s.Play("show UICanvas/Header"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ReleasingTheMouseBurstsTheTapEffect()
    {
        var s = Session.NewGame();
        // A single touch at screen point (400, 200) is expected to report particles at this exact
        // world position; this test does not check Errors.
        Assert.Contains("particles: (-267.0, 4825.0, -990.0)", s.Play("touch 400 200"));
    }
}
