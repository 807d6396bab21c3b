/*
 * Plays the warehouse and exhibition rooms with scripted commands and checks the picture-frame
 * puzzle. The puzzle covers hanging, swapping and removing pictures in the single frame, and
 * taking that frame apart with the bar to get a four-picture frame. It also covers the two endings
 * reached from the back button: clear with the right four pictures, and miss with the single
 * frame. A last test runs the events of the playroom, dogroom, portrait and crucifixion rooms that
 * collect the three warehouse pictures and open the playroom. Some tests set item flags on
 * GameData.Instance directly to skip puzzles, and each ends by asserting that no errors were
 * logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FrameTests
{
    const string W = Session.Warehouse;

    // Taps the footer box that holds the item, as a player picks it.
    static void Select(Session s, string item)
    {
        // Looks at footer boxes 1 to 10 in order and taps the first whose shown text holds the
        // item name in brackets; if none holds it, the test fails.
        for (int i = 1; i <= 10; i++)
        {
            if (s.Play("show UICanvas/ItemFooter/Content/" + i).Contains("[" + item + "]"))
            {
                s.Play("tap UICanvas/ItemFooter/Content/" + i);
                return;
            }
        }
        Assert.Fail("no " + item + " in the footer");
    }

    /// <summary>
    /// Searches the warehouse shelf, plays the crucifixion room's thunder event, then goes through
    /// the door to Exhibition II; the later Select calls for item_bar and item_picture_crucifixion
    /// depend on this setup having put them in the footer.
    /// </summary>
    static Session WithBarAndPictures()
    {
        var s = Session.InWarehouse();
        s.Play("tap " + W + "EVENT_WAREHOUSE_SHELF\nwait 7");
        s.Visit("CRUCIFIXION", "tap PanoramaView/TOUCH_CRUCIFIXION_1/EVENT_CRUCIFIXION_THUNDER\nwait 7");
        s.Door(W + "EVENT_WAREHOUSE_TO_EXHIBITIONII");
        return s;
    }

    [Fact]
    public void PicturesHangSwapAndComeDownAndTheBarTakesTheFrameApart()
    {
        var s = WithBarAndPictures();
        GameData.Instance.SetItemFlg("item_picture_portrait");   // as if the block puzzle had been solved
        const string F = "EventCanvas/PREFAB_ONE_FRAME";
        s.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_FRAME\nwait 1");
        // With nothing selected, tapping the empty frame only shows a message.
        Assert.Contains("額縁に絵が入っていない。", s.Play("tap " + F + "\nshow UICanvas/Msg"));
        s.Play("wait 4");
        Select(s, "item_picture_crucifixion");
        s.Play("tap " + F);
        Assert.Contains("磔(はりつけ)の絵を飾りますか？", s.Play("show UICanvas/PREFAB_SET_PICTURE_POPUP"));
        s.Play("tap UICanvas/PREFAB_SET_PICTURE_POPUP/YES");
        // Once hung, the crucifixion picture shows in slot Picture1 with the _05 sprite and leaves
        // the held items.
        Assert.Contains("Picture1 [exhibition_two_frame_05]", s.Play("show " + F));
        Assert.False(GameData.Instance.GetHasItem("item_picture_crucifixion"));
        Select(s, "item_picture_portrait");
        // Hanging the portrait over the crucifixion is a swap: slot "1" now holds the portrait and
        // the crucifixion picture comes back into the items.
        s.Play("tap " + F + "\ntap UICanvas/PREFAB_SET_PICTURE_POPUP/YES");
        Assert.Equal("item_picture_portrait", GameData.Instance.GetPictureDic()["1"]);
        Assert.True(GameData.Instance.GetHasItem("item_picture_crucifixion"));
        s.Play("tap " + F);
        Assert.Contains("肖像画を\\n外しますか？", s.Play("show UICanvas/PREFAB_REMOVE_PICTURE_POPUP"));
        // Removing the picture leaves slot "1" as an empty string rather than dropping the key,
        // and the portrait is held again.
        s.Play("tap UICanvas/PREFAB_REMOVE_PICTURE_POPUP/YES");
        Assert.Equal("", GameData.Instance.GetPictureDic()["1"]);
        Assert.True(GameData.Instance.GetHasItem("item_picture_portrait"));
        // With the bar selected, tapping the frame offers to take it apart; YES sets the big-frame
        // flag and opens PREFAB_BIG_FRAME with slots up to Picture4.
        Select(s, "item_bar");
        s.Play("tap " + F + "\ntap UICanvas/PREFAB_REMOVE_FRAME_POPUP/YES\nwait 4");
        Assert.True(GameData.Instance.GetEventFlg("FLG_EXHIBITION_II_SET_BIG_FRAME"));
        Assert.Contains("Picture4", s.Play("show EventCanvas/PREFAB_BIG_FRAME"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheBigFrameWithTheRightPicturesEndsClear()
    {
        var s = WithBarAndPictures();
        // as if the other three pictures had been found in their rooms
        foreach (string p in new[] { "portrait", "dogroom", "playroom" }) GameData.Instance.SetItemFlg("item_picture_" + p);
        s.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_FRAME\nwait 1");
        Select(s, "item_bar");
        s.Play("tap EventCanvas/PREFAB_ONE_FRAME\ntap UICanvas/PREFAB_REMOVE_FRAME_POPUP/YES\nwait 4");
        // The order that ends in the clear scene: order[i] goes into slot Picture(i+1), so the
        // portrait goes in Picture1 and the playroom picture in Picture4.
        string[] order = { "portrait", "dogroom", "crucifixion", "playroom" };
        for (int i = 0; i < 4; i++)
        {
            Select(s, "item_picture_" + order[i]);
            s.Play("tap EventCanvas/PREFAB_BIG_FRAME/FRAME/Picture" + (i + 1) + "\ntap UICanvas/PREFAB_SET_PICTURE_POPUP/YES");
        }
        // The back button raises the completion popup, and YES commits the arrangement as the
        // final answer.
        s.Play("tap EventCanvas/BackBtn\nwait 1\ntap UICanvas/PREFAB_SELECT_COMPLETE_POP/YES\nwait 3");
        Assert.Equal("SCENE_ED_FRAME_CLEAR", GameData.Instance.SceneString);
        // After a further wait the set frame shows Picture1 with the _06 sprite, unlike the _05
        // shown while hanging in the single frame.
        string set = s.Play("wait 1\nshow UICanvas/PREFAB_FRAME");
        Assert.Contains("Picture1 [exhibition_two_frame_06]", set);
        Assert.Contains("[ed2_1]", s.Play("wait 4\nshow SpecialCanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void TheOneFrameEndsInTheMissScene()
    {
        var s = WithBarAndPictures();
        s.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_FRAME\nwait 1");
        Select(s, "item_picture_crucifixion");
        // Only the crucifixion picture is hung, in the single frame.
        s.Play("tap EventCanvas/PREFAB_ONE_FRAME\ntap UICanvas/PREFAB_SET_PICTURE_POPUP/YES");
        s.Play("tap EventCanvas/BackBtn\nwait 1");
        Assert.Contains("PREFAB_SELECT_COMPLETE_POP", s.Play("show UICanvas"));
        // NO on the completion popup returns to the room, so the single-frame view is gone from
        // EventCanvas.
        s.Play("tap UICanvas/PREFAB_SELECT_COMPLETE_POP/NO\nwait 1");
        Assert.DoesNotContain("PREFAB_ONE_FRAME", s.Play("show EventCanvas"));
        // Reopening the frame and confirming YES with the single frame still in place gives the
        // miss scene.
        s.Play("tap " + Session.ExhibitionII + "EVENT_EXHIBITION_II_FRAME\nwait 1\ntap EventCanvas/BackBtn\nwait 1\ntap UICanvas/PREFAB_SELECT_COMPLETE_POP/YES\nwait 3");
        Assert.Equal("SCENE_ED_FRAME_MISS", GameData.Instance.SceneString);
        string miss = s.Play("wait 1\nshow SoundManager");
        Assert.Contains("Room playing 509", miss);
        Assert.Contains("[ed3_1]", s.Play("wait 4\nshow SpecialCanvas"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void RoomEventsOfThePlayroomSide()
    {
        var s = Session.InWarehouse();
        s.Play("tap " + W + "EVENT_WAREHOUSE_SHELF\nwait 7");
        // The playroom's picture sets the blood flag, and its message and the doll's sound (121)
        // are read from the text that Visit returns.
        string playroom = s.Visit("PLAYROOM", "tap PanoramaView/TOUCH_PLAYROOM_1/EVENT_PLAYROOM_PICTURE\nshow UICanvas/Msg\nwait 4\n" +
                                                "tap PanoramaView/TOUCH_PLAYROOM_1/EVENT_PLAYROOM_DOLL\nwait 4");
        Assert.True(GameData.Instance.GetEventFlg("FLG_PLAYROOM_FALL_BLOOD"));
        Assert.Contains("三つの欠けた部分", playroom);
        Assert.Contains("sound: 121", playroom);
        s.Visit("DOGROOM", "tap PanoramaView/TOUCH_DOGROOM_1/EVENT_DOGROOM_DOG\nwait 7");
        s.Visit("PORTRAIT", "tap PanoramaView/TOUCH_PORTRAIT_1/EVENT_PORTRAIT_MIRROR\nwait 7");
        s.Visit("CRUCIFIXION", "tap PanoramaView/TOUCH_CRUCIFIXION_1/EVENT_CRUCIFIXION_ROBE\nwait 4\ntap EventCanvas/BackBtn\nwait 7\n" +
                                "tap PanoramaView/TOUCH_CRUCIFIXION_1/EVENT_CRUCIFIXION_THUNDER\nwait 7");
        // After the four room visits, all three warehouse pictures are held.
        for (int i = 1; i <= 3; i++) Assert.True(GameData.Instance.GetHasItem("item_warehouse_picture_" + i));
        s.Door(W + "EVENT_WAREHOUSE_TO_PLAYROOM");
        const string P = "PanoramaView/TOUCH_PLAYROOM_1/EVENT_PLAYROOM_PICTURE";
        // The first tap on the playroom picture returns the warehouse pictures; the second opens
        // the escape and gives item_picture_playroom; a third only shows a message.
        s.Play("tap " + P + "\nwait 8");
        Assert.True(GameData.Instance.GetEventFlg("FLG_RETURN_WAREHOUSE_PICTURE"));
        s.Play("tap " + P + "\nwait 7");
        Assert.True(GameData.Instance.GetEventFlg("FLG_ESCAPE_PLAYROOM"));
        Assert.True(GameData.Instance.GetHasItem("item_picture_playroom"));
        Assert.Contains("出口はもう開いている", s.Play("tap " + P + "\nshow UICanvas/Msg\nwait 4"));
        s.Door("PanoramaView/TOUCH_PLAYROOM_1/EVENT_PLAYROOM_TO_WAREHOUSE");
        // Coming back into the playroom after the escape reports achievement 2 and plays sound
        // 124.
        string back = s.Door(W + "EVENT_WAREHOUSE_TO_PLAYROOM");
        Assert.Contains("achievement: 2", back);
        Assert.Contains("sound: 124", back);
        Assert.Empty(s.Errors);
    }
}
