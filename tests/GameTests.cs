/*
 * Checks core exploration in the town and the warehouse: camera turning by drag, the chance hand
 * in the exhibition, examine text and touch counters, the kinds of events (lights, vibration,
 * messages, full text, sounds, images, animations, fades), walking through doors with place names
 * and music, and getting, selecting, using and listing items. Each test starts a Session, plays
 * command scripts through Play and asserts on the returned text, on GameData.Instance and, through
 * CameraYaw, on the camera's turn. Steps depend on earlier ones for their flags, items and current
 * place.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    const string A = Session.Alley;

    /// <summary>
    /// Returns the Y Euler angle of the object named CameraObject; the tests compare it to one
    /// decimal place.
    /// </summary>
    static float CameraYaw() { return GameObject.Find("CameraObject").transform.eulerAngles.y; }

    [Fact]
    public void DragTurnsTheCameraUnlessAnEventImageShows()
    {
        var s = Session.NewGame();
        float before = CameraYaw();
        // A leftward drag of 600 pixels turns the camera. Once the bus stop sign's event image is
        // up, the same drag must leave the yaw unchanged.
        s.Play("drag 900 300 300 300\nwait 1");
        Assert.NotEqual(before, CameraYaw(), 1);
        s.Door(A + "EVENT_ALLEY_TO_BUSSTOP");
        s.Play("tap PanoramaView/TOUCH_BUSSTOP_1/EVENT_BUSSTOP_SIGN\nwait 1");
        before = CameraYaw();
        s.Play("drag 900 300 300 300\nwait 1");
        Assert.Equal(before, CameraYaw(), 1);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void AFastTurnInTheExhibitionMayBringTheHand()
    {
        var s = Session.InWarehouse();
        s.Door("PanoramaView/TOUCH_WAREHOUSE_1/EVENT_WAREHOUSE_TO_EXHIBITIONI");
        bool hand = false;
        // The hand appears by chance, so fast drags are repeated up to 60 times, stopping as soon
        // as PREFAB_HAND shows; FLG_COMMON_HAND must then be set.
        for (int i = 0; i < 60 && !hand; i++)
        {
            hand = s.Play("drag 1200 300 100 300 4\nshow UICanvas").Contains("PREFAB_HAND");
        }
        Assert.True(hand);
        Assert.True(GameData.Instance.GetEventFlg("FLG_COMMON_HAND"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ExamineShowsTextThatHidesAndCountsPictures()
    {
        var s = Session.NewGame();
        s.Play("tap " + A + "TEXT_ALLEY_WALL");
        // Plain examine text is expected to hide by itself within 3.5 units of waiting.
        Assert.Contains("Text \"古いレンガの壁だ。\"", s.Play("show UICanvas/Msg"));
        s.Play("wait 3.5");
        Assert.Contains("no active object", s.Play("show UICanvas/Msg"));
        // Picture text is closed by tapping Msg instead of waiting. Picture and sculpture objects
        // each raise their own touch counter, here to 1 each.
        s.Play("tap " + A + "TEXT_PICTURE_ALLEY_POSTER\ntap UICanvas/Msg");
        Assert.Contains("no active object", s.Play("show UICanvas/Msg"));
        s.Play("tap " + A + "TEXT_SCULPTURE_ALLEY_JIZO");
        Assert.Equal(1, GameData.Instance.PictureTouchCount);
        Assert.Equal(1, GameData.Instance.SculptureTouchCount);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void EventsRunTheirKinds()
    {
        var s = Session.NewGame();
        s.Door(A + "EVENT_ALLEY_TO_HOUSE");
        const string H = "PanoramaView/TOUCH_HOUSE_1/";
        // The light event vibrates, shows a special message, switches the sphere polygon to 01_2
        // and leaves the camera yaw at 90.
        string light = s.Play("tap " + H + "EVENT_HOUSE_LIGHT\nshow UICanvas/SpecialMsg\nwait 3");
        Assert.Contains("vibrate: 1", light);
        Assert.Contains("明かりがついた！", light);
        Assert.Contains("polygon_01 <01_2>", s.Play("show PanoramaView/Sphere"));
        Assert.Equal(90, CameraYaw(), 1);
        s.Play("tap " + H + "EVENT_HOUSE_CURTAIN\nwait 4");
        // A second tap on the curtain after it has opened gives the already-open message instead
        // of repeating the event.
        Assert.Contains("カーテンはもう開いている。", s.Play("tap " + H + "EVENT_HOUSE_CURTAIN\nshow UICanvas/Msg\nwait 4"));
        s.Play("tap " + H + "EVENT_HOUSE_DIARY");
        Assert.Contains("日記がある。", s.Play("show UICanvas/TouchMsg"));
        // The diary pages by Next: two taps reach the torn-page text and a third closes TouchMsg.
        s.Play("tap UICanvas/TouchMsg/Next\ntap UICanvas/TouchMsg/Next");
        Assert.Contains("破られている", s.Play("show UICanvas/TouchMsg"));
        s.Play("tap UICanvas/TouchMsg/Next");
        Assert.Contains("no active object", s.Play("show UICanvas/TouchMsg"));
        s.Play("tap " + H + "EVENT_HOUSE_LETTER");
        Assert.Contains("猫をさがしています", s.Play("show EventCanvas/PREFAB_FULL_TEXT"));
        // The letter opens a full-text panel; its Next leads to sound 106 within the 5-unit wait.
        Assert.Contains("sound: 106", s.Play("tap EventCanvas/PREFAB_FULL_TEXT/Next\nwait 5"));

        s.Door(H + "EVENT_HOUSE_TO_ALLEY");
        s.Door(A + "EVENT_ALLEY_TO_BUSSTOP");
        string radio = s.Play("tap PanoramaView/TOUCH_BUSSTOP_1/EVENT_BUSSTOP_RADIO\nwait 6");
        Assert.Contains("sound: 508", radio);
        Assert.Contains("sound: 505", radio);
        // The sign shows an event image; EventCanvas/BackBtn then turns it off rather than
        // removing it.
        s.Play("tap PanoramaView/TOUCH_BUSSTOP_1/EVENT_BUSSTOP_SIGN\nwait 1");
        Assert.Contains("Image [busstop_sign]", s.Play("show EventCanvas"));
        s.Play("wait 3\ntap EventCanvas/BackBtn\nwait 1");
        Assert.Contains("Image [busstop_sign] off", s.Play("show EventCanvas"));

        s.Door("PanoramaView/TOUCH_BUSSTOP_1/EVENT_BUSSTOP_TO_ALLEY");
        s.Door(A + "EVENT_ALLEY_TO_PARK");
        string bird = s.Play("tap PanoramaView/TOUCH_PARK_1/EVENT_PARK_BIRD\nshow EventCanvas\nwait 6");
        Assert.Contains("PREFAB_PARK_BIRD", bird);
        Assert.Contains("sound: 121", bird);
        Assert.Contains("achievement: 1", bird);
        Assert.DoesNotContain("PREFAB_PARK", s.Play("show EventCanvas"));
        // The test sets FLG_ALLEY_GET_KEY itself and expects the fountain event to fade out and
        // clear that flag again.
        GameData.Instance.SetEventFlg("FLG_ALLEY_GET_KEY");
        string fountain = s.Play("tap PanoramaView/TOUCH_PARK_1/EVENT_PARK_FOUNTAIN\nshow UICanvas\nwait 6");
        Assert.Contains("FADE_OUT", fountain);
        Assert.False(GameData.Instance.GetEventFlg("FLG_ALLEY_GET_KEY"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void DoorsWalkToEveryPlaceWithItsNameAndMusic()
    {
        var s = Session.NewGame();
        string[] town = { "HOUSE", "BUSSTOP", "PARK", "POLICE", "ROOF" };
        // Each town place is reached from the alley and left by its own door back. The header
        // image name is built from the key in lower case; for example, BUSSTOP gives
        // place_busstop_eng.
        foreach (string p in town)
        {
            string walked = s.Play("tap " + A + "EVENT_ALLEY_TO_" + p + "\nshow UICanvas\nwait 3");
            Assert.Contains("sound: 123", walked);
            Assert.Contains("FADE_OUT", walked);
            Assert.Contains("Stage [place_" + p.ToLower() + "_eng]", s.Play("show UICanvas/Header"));
            s.Door("PanoramaView/TOUCH_" + p + "_1/EVENT_" + p + "_TO_ALLEY");
        }
        string[] rooms = { "PLAYROOM", "DOGROOM", "CRUCIFIXION", "PORTRAIT", "EXHIBITIONI", "EXHIBITIONII" };
        // Parallel to rooms; EXHIBITIONI maps to exhibition_1, so these names cannot be made by
        // lower-casing the room keys.
        string[] names = { "playroom", "dogroom", "crucifixion", "portrait", "exhibition_1", "exhibition_2" };
        s.Door(A + "EVENT_ALLEY_TO_WAREHOUSE");
        // During the warehouse opening the header is inactive; two Next taps with waits are needed
        // before it shows the warehouse name.
        Assert.Contains("no active object", s.Play("show UICanvas/Header"));
        s.Play("tap UICanvas/TouchMsg/Next\nwait 3\ntap UICanvas/TouchMsg/Next\nwait 3");
        Assert.Contains("Stage [place_warehouse_eng]", s.Play("show UICanvas/Header"));
        for (int i = 0; i < rooms.Length; i++)
        {
            s.Door("PanoramaView/TOUCH_WAREHOUSE_1/EVENT_WAREHOUSE_TO_" + rooms[i]);
            Assert.Contains("Stage [place_" + names[i] + "_eng]", s.Play("show UICanvas/Header"));
            // Each warehouse room is expected to play room track 504.
            Assert.Contains("Room playing 504", s.Play("show SoundManager"));
            s.Door("PanoramaView/TOUCH_" + rooms[i] + "_1/EVENT_" + rooms[i] + "_TO_WAREHOUSE");
        }
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ItemsAreGotSelectedUsedAndListed()
    {
        var s = Session.NewGame();
        // Without the key, the mailbox only plays its opening view (FLG_VIEW_OP) and stays shut.
        s.Play("tap " + A + "EVENT_ALLEY_MAILBOX\nwait 4");
        Assert.True(GameData.Instance.GetEventFlg("FLG_VIEW_OP"));
        Assert.False(GameData.Instance.GetEventFlg("FLG_ALLEY_OPEN_MAILBOX"));
        s.Play("tap " + A + "EVENT_ALLEY_BOX\nwait 5");
        Assert.Contains("Image [item_key]", s.Play("show UICanvas/ItemFooter/Content/2"));
        // Tapping footer slot 2 selects the key and turns its frame to item_box_02; a second tap
        // turns it back to item_box_01.
        s.Play("tap UICanvas/ItemFooter/Content/2");
        Assert.Contains("2 [item_box_02]", s.Play("show UICanvas/ItemFooter/Content/2"));
        s.Play("tap UICanvas/ItemFooter/Content/2");
        Assert.Contains("2 [item_box_01]", s.Play("show UICanvas/ItemFooter/Content/2"));
        s.Play("tap UICanvas/ItemFooter/Item");
        Assert.Contains("item_key [icon_item_key]", s.Play("show UICanvas/ItemPop"));
        // The first Item tap closes ItemPop. The key is then selected again and used on the
        // mailbox, which opens the mailbox, removes the key and empties slot 2.
        s.Play("tap UICanvas/ItemFooter/Item\nwait 1\ntap UICanvas/ItemFooter/Content/2\ntap " + A + "EVENT_ALLEY_MAILBOX\nwait 4");
        Assert.True(GameData.Instance.GetEventFlg("FLG_ALLEY_OPEN_MAILBOX"));
        Assert.False(GameData.Instance.GetHasItem("item_key"));
        Assert.DoesNotContain("Image", s.Play("show UICanvas/ItemFooter/Content/2"));
        Assert.Empty(s.Errors);
    }
}
