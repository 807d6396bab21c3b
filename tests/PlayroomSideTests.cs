/*
 * Covers the warehouse side: the skippable opening, the dog room colour box, the dragged block
 * puzzle and its magatama-priced hint, the moving puzzle with game over and its hint paid partly
 * in bought magatama, the glass case drag and a ghost that appears once. Tests start from
 * Session.NewGame, Session.InWarehouse or Session.In with a room key, play command scripts and
 * assert on the output and on GameData.Instance. The magatama tests build up a known free or paid
 * count before spending it, because the final asserts check the exact remainder.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayroomSideTests
{
    const string W = Session.Warehouse;

    [Fact]
    public void TheWarehouseOpeningPlaysOrSkipsToTheWarehouse()
    {
        var s = Session.NewGame();
        s.Door(Session.Alley + "EVENT_ALLEY_TO_WAREHOUSE");
        // After the first Next, SceneString is SCENE_OP_WAREHOUSE_2; the skip button then jumps to
        // SCENE_WAREHOUSE_FIRST and shows the warehouse header.
        Assert.Contains("気がつくと", s.Play("show UICanvas/TouchMsg"));
        s.Play("tap UICanvas/TouchMsg/Next\nwait 3");
        Assert.Equal("SCENE_OP_WAREHOUSE_2", GameData.Instance.SceneString);
        s.Play("tap SpecialCanvas/PREFAB_OP_SKIP/Skip\nwait 3");
        Assert.Equal("SCENE_WAREHOUSE_FIRST", GameData.Instance.SceneString);
        Assert.Contains("Stage [place_warehouse_eng]", s.Play("show UICanvas/Header"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void DogRoomBoxOpensOnItsColours()
    {
        var s = Session.In("DOGROOM");
        string b = "EventCanvas/PREFAB_DOGROOM_BOX/";
        s.Play("tap " + Session.Touch("DOGROOM") + "EVENT_DOGROOM_BOX");
        // With Button1 tapped three times, Button2 once and Button3 five times, the third colour
        // reads Black and the box stays shut. A sixth Button3 tap completes the code, setting the
        // clear flag and giving the dog room picture within 8 units.
        for (int i = 0; i < 3; i++) s.Play("tap " + b + "Button1");
        s.Play("tap " + b + "Button2");
        for (int i = 0; i < 5; i++) s.Play("tap " + b + "Button3");
        Assert.Contains("Text3 \"Black\"", s.Play("show " + b.TrimEnd('/')));
        Assert.False(GameData.Instance.GetEventFlg("FLG_DOGROOM_BOX_CLEAR"));
        s.Play("tap " + b + "Button3\nwait 8");
        Assert.True(GameData.Instance.GetEventFlg("FLG_DOGROOM_BOX_CLEAR"));
        Assert.True(GameData.Instance.GetHasItem("item_picture_dogroom"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void BlocksDraggedOntoTheirCellsClearTheBlockPuzzle()
    {
        var s = Session.In("PORTRAIT");
        s.Play("tap " + Session.Touch("PORTRAIT") + "EVENT_PORTRAIT_PUZZLE\nwait 1");
        // CameraObject is inactive while the puzzle is open and active again after the clear.
        Assert.Contains("no active object", s.Play("show CameraObject"));
        // After these two drags, Block2 is expected at local x -400. The third drag completes the
        // layout, earning achievement 6 and the portrait picture.
        s.Play("drag 267 575 773 481\nwait 1\ndrag 267 175 773 481\nwait 1");
        Transform block2 = GameObject.Find("EventCanvas/PREFAB_PUZZLE/Blocks/Block2").transform;
        Assert.Equal(-400, block2.localPosition.x, 1);
        string cleared = s.Play("drag 267 175 561 269\nwait 8");
        Assert.Contains("achievement: 6", cleared);
        Assert.True(GameData.Instance.GetHasItem("item_picture_portrait"));
        Assert.Contains("Main Camera", s.Play("show CameraObject"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void BlockPuzzleBackAndHintSpendFiveMagatama()
    {
        // Five free magatama gathered in play: the alley's and four on the warehouse side.
        var s = Session.NewGame();
        s.Play("tap " + Session.Alley + "MAGATAMA_ALLEY_1");
        s.Door(Session.Alley + "EVENT_ALLEY_TO_WAREHOUSE");
        s.Play("tap SpecialCanvas/PREFAB_OP_SKIP/Skip\nwait 3\ntap " + W + "MAGATAMA_WAREHOUSE_1");
        foreach (string room in new[] { "CRUCIFIXION", "EXHIBITIONI" }) s.Visit(room, "tap " + Session.Touch(room) + "MAGATAMA_" + room + "_1\nwait 2");
        s.Door(W + "EVENT_WAREHOUSE_TO_PORTRAIT");
        const string P = "EventCanvas/PREFAB_PUZZLE/Buttons/";
        // Four magatama are held at this point, and the hint only brings up
        // PREFAB_REDUCE_MAGATAMA. The fifth is picked in the portrait room after leaving the
        // puzzle, and the hint then opens its popup; YES drops the total from 5 to 0.
        s.Play("tap " + Session.Touch("PORTRAIT") + "EVENT_PORTRAIT_PUZZLE\nwait 1\ntap " + P + "Hint");
        Assert.Contains("PREFAB_REDUCE_MAGATAMA", s.Play("show SpecialCanvas"));
        s.Play("tap SpecialCanvas/PREFAB_REDUCE_MAGATAMA(Clone)/Close\ntap " + P + "Back\nwait 1");
        Assert.DoesNotContain("PREFAB_PUZZLE", s.Play("show EventCanvas"));
        s.Play("tap " + Session.Touch("PORTRAIT") + "MAGATAMA_PORTRAIT_1\nwait 2");
        s.Play("tap " + Session.Touch("PORTRAIT") + "EVENT_PORTRAIT_PUZZLE\nwait 1\ntap " + P + "Hint");
        Assert.Contains("PREFAB_BLOCK_PUZZLE_GARD", s.Play("show EventCanvas/PREFAB_PUZZLE"));
        // NO closes the hint popup and removes the GARD overlay without spending anything.
        s.Play("tap SpecialCanvas/PREFAB_PUZZLE_HINT_POP(Clone)/NO\nwait 1");
        Assert.DoesNotContain("GARD", s.Play("show EventCanvas/PREFAB_PUZZLE"));
        s.Play("tap " + P + "Hint\ntap SpecialCanvas/PREFAB_PUZZLE_HINT_POP(Clone)/YES\nwait 8");
        Assert.Equal(0, GameData.Instance.GetAllMagatama());
        Assert.True(GameData.Instance.GetHasItem("item_picture_portrait"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheMovingPuzzleEndsInGameOverOrClears()
    {
        var s = Session.In("EXHIBITIONII");
        const string P = "EventCanvas/PREFAB_PUZZLE_2/";
        s.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_PUZZLE\nwait 1");
        // Tapping pieces 3, 2 and 1 from the start ends in GAME OVER; Reset clears that state.
        foreach (int i in new[] { 3, 2, 1 }) s.Play("tap " + P + "Main/" + i);
        Assert.Contains("GameOver \"GAME OVER\"", s.Play("show " + P.TrimEnd('/')));
        s.Play("tap " + P + "Reset\nwait 1");
        Assert.DoesNotContain("GameOver", s.Play("show " + P.TrimEnd('/')));
        string moves = "";
        // This 15-tap sequence solves the puzzle, reporting achievement 12 and, after 5 units,
        // setting the clear flag.
        foreach (int i in new[] { 3, 5, 6, 4, 2, 1, 3, 5, 7, 6, 4, 2, 3, 5, 4 }) moves += s.Play("tap " + P + "Main/" + i);
        Assert.Contains("achievement: 12", moves);
        s.Play("wait 5");
        Assert.True(GameData.Instance.GetEventFlg("FLG_EXHIBITION_II_PUZZLE_CLEAR"));
        Assert.Empty(s.Errors);

        // One free magatama from the warehouse, the rest paid: the free one goes first.
        var h = Session.InWarehouse();
        h.Play("tap " + W + "MAGATAMA_WAREHOUSE_1\nwait 2");
        h.Door(W + "EVENT_WAREHOUSE_TO_EXHIBITIONII");
        GameData.Instance.AddPayMagatama(6);   // paid magatama come only by purchase
        // NO on the hint popup closes it, and Back closes the puzzle; neither step is expected to
        // spend magatama.
        h.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_PUZZLE\nwait 1\ntap " + P + "Hint\ntap SpecialCanvas/PREFAB_PUZZLE2_HINT_POP(Clone)/NO");
        Assert.DoesNotContain("HINT_POP", h.Play("show SpecialCanvas"));
        h.Play("tap " + P + "Back\nwait 1");
        Assert.DoesNotContain("PREFAB_PUZZLE_2", h.Play("show EventCanvas"));
        h.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_PUZZLE\nwait 1\ntap " + P + "Hint");
        // YES is expected to report a server line reading magatama 2, leave freeMagatama at 0 and
        // clear the puzzle.
        string spent = h.Play("tap SpecialCanvas/PREFAB_PUZZLE2_HINT_POP(Clone)/YES\nwait 5");
        Assert.Contains("server: magatama 2", spent);
        Assert.Equal(0, GameData.Instance.savedata.freeMagatama);
        Assert.True(GameData.Instance.GetEventFlg("FLG_EXHIBITION_II_PUZZLE_CLEAR"));
        Assert.Empty(h.Errors);
    }

    [Fact]
    public void TheGlassCaseWindowIsDraggedOpen()
    {
        var s = Session.In("EXHIBITIONII");
        s.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_GLASS_CASE\nwait 1");
        // A touch on the case shows the sliding-door message; after it fades, a leftward drag
        // across the screen opens the case and closes the prefab.
        Assert.Contains("ガラスケースの戸は横に動きそうだ。", s.Play("touch 580 290\nshow UICanvas/Msg"));
        s.Play("wait 4\ndrag 667 375 50 375\nwait 1");
        Assert.True(GameData.Instance.GetEventFlg("FLG_EXHIBITION_II_OPEN_GLASS_CASE"));
        Assert.DoesNotContain("PREFAB_GLASS_CASE", s.Play("show EventCanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheLadyGhostComesOnceWhenTheCameraTurnsToHer()
    {
        var s = Session.In("PORTRAIT");
        bool came = false;
        // The ghost's appearance depends on the camera turn, so drags repeat up to 30 times until
        // EVENT_BACK_LADY_GHOST appears. Once FLG_PORTRAIT_LADY_GHOST is set, 15 more turns must
        // not bring it back.
        for (int i = 0; i < 30 && !came; i++)
        {
            came = s.Play("drag 800 300 400 300\nwait 1").Contains("EVENT_BACK_LADY_GHOST");
        }
        Assert.True(came);
        s.Play("wait 4");
        Assert.True(GameData.Instance.GetEventFlg("FLG_PORTRAIT_LADY_GHOST"));
        string again = "";
        for (int i = 0; i < 15; i++) again += s.Play("drag 800 300 400 300\nwait 1");
        Assert.DoesNotContain("EVENT_BACK_LADY_GHOST", again);
        Assert.Empty(s.Errors);
    }
}
