/*
 * Solves the puzzle prefabs in the alley, bus stop, house and park, each opened by touching its
 * event and worked by button taps or drags. Most tests stop one input short to check that the
 * clear flag or reward is still absent, then give the last input and check the flag, item or
 * archive file. The fish quiz also checks that three misses fail, using a second fresh session.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
    const string A = Session.Alley;
    const string E = "EventCanvas/";

    /// <summary>
    /// Taps one button the given number of times, each tap in its own Play call; with times 0
    /// nothing is tapped.
    /// </summary>
    static void Taps(Session s, string button, int times)
    {
        for (int i = 0; i < times; i++) s.Play("tap " + button);
    }

    [Fact]
    public void GutterBoardsClearInTheirPositions()
    {
        var s = Session.In("ALLEY");
        string p = E + "PREFAB_GUTTER_WOOD/Image/";
        s.Play("tap " + A + "EVENT_ALLEY_GUTTER");
        // BTN_1 twice, BTN_2 once and BTN_3 twice leaves the gutter unsolved; a third BTN_3 tap
        // (giving 2, 1, 3) clears it and closes the prefab.
        Taps(s, p + "BTN_1", 2);
        Taps(s, p + "BTN_2", 1);
        Taps(s, p + "BTN_3", 2);
        Assert.False(GameData.Instance.GetEventFlg("FLG_ALLEY_GUTTER_CLEAR"));
        s.Play("tap " + p + "BTN_3\nwait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_ALLEY_GUTTER_CLEAR"));
        Assert.DoesNotContain("PREFAB_GUTTER_WOOD", s.Play("show EventCanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void PlantButtonsResetOnAWrongOrder()
    {
        var s = Session.In("ALLEY");
        string p = E + "PREFAB_PLANTS_BTN/";
        // Pressing 1, 2, 3 is the wrong order, so no button is left off. Pressing 3, 1, 2 clears
        // the puzzle and archives file_diary.
        s.Play("tap " + A + "EVENT_ALLEY_PLANTS\ntap " + p + "BTN_1\ntap " + p + "BTN_2\ntap " + p + "BTN_3");
        Assert.DoesNotContain(" off", s.Play("show " + p.TrimEnd('/')));
        s.Play("tap " + p + "BTN_3\ntap " + p + "BTN_1\ntap " + p + "BTN_2\nwait 8");
        Assert.True(GameData.Instance.GetEventFlg("FLG_ALLEY_PLANTS_CLEAR"));
        Assert.True(GameData.Instance.GetArchiveData("file_diary"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void WallHolesTradeBugChickTadpoleThenClear()
    {
        var s = Session.In("ALLEY");
        string g = E + "PREFAB_WALL_HOLES/Group/";
        // Each panel is traded through a hole: BTN_1 gives the bug, using the bug on BTN_2 gives
        // the chick, and the chick on BTN_4 gives the tadpole. The tadpole used on BTN_3 is
        // consumed and, 6 units later, archives the turtle file.
        s.Play("tap " + A + "EVENT_ALLEY_HOLES\ntap " + g + "BTN_1\nwait 2");
        Assert.True(GameData.Instance.GetHasItem("item_panel_bug"));
        s.Play("tap UICanvas/ItemFooter/Content/2\ntap " + g + "BTN_2\nwait 2");
        Assert.True(GameData.Instance.GetHasItem("item_panel_chick"));
        s.Play("tap UICanvas/ItemFooter/Content/2\ntap " + g + "BTN_4\nwait 2");
        Assert.True(GameData.Instance.GetHasItem("item_panel_tadpole"));
        s.Play("tap UICanvas/ItemFooter/Content/2\ntap " + g + "BTN_3\nwait 2");
        Assert.False(GameData.Instance.GetHasItem("item_panel_tadpole"));
        s.Play("wait 6");
        Assert.True(GameData.Instance.GetEventFlg("FLG_ALLEY_GET_ARCHIVE_TURTLE"));
        Assert.True(GameData.Instance.GetArchiveData("file_turtle"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void BusStopBagAnimalsAndNumberColours()
    {
        var s = Session.In("BUSSTOP");
        string p = E + "PREFAB_BAG_ANIMAL/";
        s.Play("tap " + Session.Touch("BUSSTOP") + "EVENT_BUSSTOP_BAG");
        // BTN_1 twice and BTN_2 four times leave BTN_2 showing busbag_animal_05; a single BTN_3
        // tap completes the bag and gives item_bar.
        Taps(s, p + "BTN_1", 2);
        Taps(s, p + "BTN_2", 4);
        Assert.Contains("[busbag_animal_05]", s.Play("show " + p + "BTN_2"));
        s.Play("tap " + p + "BTN_3\nwait 5");
        Assert.True(GameData.Instance.GetHasItem("item_bar"));

        string o = E + "PREFAB_BAG_ORANGE/";
        s.Play("wait 1\ntap " + Session.Touch("BUSSTOP") + "EVENT_BUSSTOP_BAG_ORANGE");
        // BTN_1 four times, BTN_2 twice and COLOR_1 once is not yet solved; three more COLOR_2
        // taps clear the orange bag.
        Taps(s, o + "BTN_1", 4);
        Taps(s, o + "BTN_2", 2);
        s.Play("tap " + o + "COLOR_1");
        Assert.False(GameData.Instance.GetEventFlg("FLG_BUSSTOP_BAG_ORANGE_CLEAR"));
        Taps(s, o + "COLOR_2", 3);
        s.Play("wait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_BUSSTOP_BAG_ORANGE_CLEAR"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheDustBinBreaksOnTheThirdTap()
    {
        var s = Session.In("BUSSTOP");
        string p = E + "PREFAB_BREAK_DUST/";
        s.Play("tap " + Session.Touch("BUSSTOP") + "EVENT_BUSSTOP_DUST\nwait 1");
        // Two taps leave hole image busgarbage_ana_02 with the clear object still inactive; the
        // third tap reveals it, and tapping it sets the clear flag.
        s.Play("tap " + p + "Tap\nwait 1\ntap " + p + "Tap\nwait 1");
        Assert.Contains("Hole [busgarbage_ana_02]", s.Play("show " + p + "Dust"));
        Assert.Contains("no active object", s.Play("show " + p + "EVENT_BUSSTOP_DUST_CLEAR"));
        s.Play("tap " + p + "Tap\nwait 1\ntap " + p + "EVENT_BUSSTOP_DUST_CLEAR\nwait 8");
        Assert.True(GameData.Instance.GetEventFlg("FLG_BUSSTOP_DUST_CLEAR"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheStoneIsDraggedAside()
    {
        var s = Session.In("BUSSTOP");
        // Within one script the stone event is opened and dragged twice; a further drag from x 850
        // to 1007 is needed before the clear flag and file_grilled_fish_2 are set.
        s.Play("tap " + Session.Touch("BUSSTOP") + "EVENT_BUSSTOP_STONE\nwait 1\ndrag 667 375 1300 375\nwait 1\ndrag 667 175 850 175\nwait 1");
        Assert.False(GameData.Instance.GetEventFlg("FLG_BUSSTOP_STONE_CLEAR"));
        s.Play("drag 850 175 1007 175\nwait 8");
        Assert.True(GameData.Instance.GetEventFlg("FLG_BUSSTOP_STONE_CLEAR"));
        Assert.True(GameData.Instance.GetArchiveData("file_grilled_fish_2"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void HouseDialAndToyBoxOpenOnTheirCodes()
    {
        var s = Session.In("HOUSE");
        string d = E + "PREFAB_DIAL_BOX/";
        s.Play("tap " + Session.Touch("HOUSE") + "EVENT_HOUSE_DIALBOX");
        // BTN_1 seven times and BTN_2 three times make the second digit show num_02_3; one BTN_3
        // tap opens the dial box and gives the chick panel.
        Taps(s, d + "BTN_1", 7);
        Taps(s, d + "BTN_2", 3);
        Assert.Contains("Image [num_02_3]", s.Play("show " + d + "BTN_2"));
        s.Play("tap " + d + "BTN_3\nwait 5");
        Assert.True(GameData.Instance.GetHasItem("item_panel_chick"));
        string t = E + "PREFAB_TOY_BOX/";
        s.Play("wait 1\ntap " + Session.Touch("HOUSE") + "EVENT_HOUSE_TOYBOX");
        // BTN_1 once and BTN_2 twice is a wrong code, and Back closes the box unsolved. After
        // reopening, BTN_1 once and BTN_2 three times clears it.
        Taps(s, t + "BTN_1", 1);
        Taps(s, t + "BTN_2", 2);
        s.Play("tap " + t + "Back\nwait 1");
        Assert.DoesNotContain("PREFAB_TOY_BOX", s.Play("show EventCanvas"));
        Assert.False(GameData.Instance.GetEventFlg("FLG_HOUSE_TOYBOX_CLEAR"));
        s.Play("tap " + Session.Touch("HOUSE") + "EVENT_HOUSE_TOYBOX");
        Taps(s, t + "BTN_1", 1);
        Taps(s, t + "BTN_2", 3);
        s.Play("wait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_HOUSE_TOYBOX_CLEAR"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void FruitsDraggedOntoTheirShelvesClear()
    {
        var s = Session.In("HOUSE");
        s.Play("tap " + Session.Touch("HOUSE") + "EVENT_HOUSE_FRUITS\nwait 1");
        // The third drag stops at x 700, short of a shelf, so the puzzle stays unsolved until the
        // same fruit is dragged down to y 600.
        s.Play("drag 377 275 377 600\ndrag 607 275 607 600\ndrag 837 275 700 275\nwait 2");
        Assert.False(GameData.Instance.GetEventFlg("FLG_HOUSE_FRUITS_CLEAR"));
        s.Play("drag 837 275 837 600\nwait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_HOUSE_FRUITS_CLEAR"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void FishQuizHasOneRightAnswerAndThreeMissesFail()
    {
        var s = Session.In("HOUSE");
        string g = E + "PREFAB_GGI/Group/";
        // BTN_1 is a miss. After Back and reopening, that button stays off, and BTN_4 is the right
        // answer that archives file_grilled_fish_3.
        s.Play("tap " + Session.Touch("HOUSE") + "EVENT_HOUSE_GGI\nwait 1.5\ntap " + g + "BTN_1");
        Assert.Contains("Miss \"ちがう！\"", s.Play("show " + E + "PREFAB_GGI"));
        s.Play("wait 1.5\ntap " + E + "PREFAB_GGI/Back\nwait 1");
        Assert.DoesNotContain("PREFAB_GGI", s.Play("show EventCanvas"));
        s.Play("tap " + Session.Touch("HOUSE") + "EVENT_HOUSE_GGI\nwait 1.5");
        Assert.Contains("BTN_1 [item_list_base] off", s.Play("show " + g.TrimEnd('/')));
        s.Play("tap " + g + "BTN_4\nwait 5");
        Assert.True(GameData.Instance.GetArchiveData("file_grilled_fish_3"));
        Assert.Empty(s.Errors);

        var f = Session.In("HOUSE");
        f.Play("tap " + Session.Touch("HOUSE") + "EVENT_HOUSE_GGI\nwait 1.5");
        // In a second session, three misses in a row (buttons 1, 2, 3) end the quiz with the
        // leaving message and no archived file.
        foreach (int i in new[] { 1, 2, 3 }) f.Play("tap " + g + "BTN_" + i + "\nwait 1.5");
        Assert.Contains("おじさんは帰ってしまった。", f.Play("show UICanvas/Msg"));
        Assert.False(GameData.Instance.GetArchiveData("file_grilled_fish_3"));
        Assert.Empty(f.Errors);
    }

    [Fact]
    public void ParkHippoLettersPigTailAndPlaySet()
    {
        var s = Session.In("PARK");
        string h = E + "PREFAB_HIPPO_BOX/";
        s.Play("tap " + Session.Touch("PARK") + "EVENT_PARK_HIPPO");
        // BTN_1 four times, BTN_2 six times (showing the letter I) and BTN_3 seven times open the
        // hippo box, giving the tadpole panel.
        Taps(s, h + "BTN_1", 4);
        Taps(s, h + "BTN_2", 6);
        Assert.Contains("Text \"I\"", s.Play("show " + h + "BTN_2"));
        Taps(s, h + "BTN_3", 7);
        s.Play("wait 5");
        Assert.True(GameData.Instance.GetHasItem("item_panel_tadpole"));

        string p = E + "PREFAB_PIG_TAIL/Image";
        s.Play("wait 1\ntap " + Session.Touch("PARK") + "EVENT_PARK_PIGTAIL\nwait 1");
        // Four taps on the tail leave it unsolved; the fifth sets FLG_PARK_PIGTAIL_CLEAR.
        for (int i = 0; i < 4; i++) s.Play("tap " + p + "\nwait 1");
        Assert.False(GameData.Instance.GetEventFlg("FLG_PARK_PIGTAIL_CLEAR"));
        s.Play("tap " + p + "\nwait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_PARK_PIGTAIL_CLEAR"));

        string y = E + "PREFAB_YUGU/Group/";
        // A pressed play-set button becomes non-interactable, so BTN_1 cannot be pressed twice;
        // pressing BTN_3 after 1 and 2 clears the puzzle.
        s.Play("wait 1\ntap " + Session.Touch("PARK") + "EVENT_PARK_YUGU\ntap " + y + "BTN_1\ntap " + y + "BTN_2");
        Assert.Contains("not interactable", s.Play("tap " + y + "BTN_1"));
        s.Play("tap " + y + "BTN_3\nwait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_PARK_YUGU_CLEAR"));
        Assert.Empty(s.Errors);
    }
}
