/*
 * Drives a new game through the alley door to the roof's last stage using scripted tap, touch,
 * drag, wait and show commands, then checks what each final choice leads to. The right choice runs
 * the ending pages, the result, the review prompt and the title. Another choice runs the failure
 * ending. The review's stars open either a mail link or a store link, depending on how many are
 * chosen. Each test builds its own session with AtTheLastStage, reads both the shown text and
 * GameData.Instance, and ends by asserting that no errors were logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingTests
{
    const string R = "PanoramaView/TOUCH_ROOF_1/";
    const string Stage = "EventCanvas/PREFAB_ROOF_LAST_STAGE/";
    const string Ed = "SpecialCanvas/PREFAB_ENDING/";

    /// <summary>
    /// Starts a fresh game, takes the alley's door to the roof and taps the last-stage event, so
    /// the caller can tap one of Stage's SEL buttons next.
    /// </summary>
    static Session AtTheLastStage()
    {
        var s = Session.NewGame();
        s.Door(Session.Alley + "EVENT_ALLEY_TO_ROOF");
        s.Play("tap " + R + "EVENT_ROOF_LAST");
        return s;
    }

    /// <summary>
    /// One wait of 4, then a tap on Next and a wait of 4.5 for each page; with pages 4 that is four
    /// taps and five waits before Result is shown.
    /// </summary>
    static void ToTheResult(Session s, int pages)
    {
        s.Play("wait 4");
        for (int i = 1; i <= pages; i++) s.Play("tap " + Ed + "Next\nwait 4.5");
    }

    [Fact]
    public void TheRightChoiceRunsTheEndingThenResultReviewAndTitle()
    {
        var s = AtTheLastStage();
        s.Play("tap " + Stage + "SEL_2");
        Assert.Contains("\"Is this your answer?\"", s.Play("show UICanvas/PREFAB_LAST_CONFIRM_POP"));
        // NO closes the confirmation without deciding, so a second choice can be made; SEL_1
        // confirmed with YES is the one that leads to the ed1 pages.
        s.Play("tap UICanvas/PREFAB_LAST_CONFIRM_POP/NO\ntap " + Stage + "SEL_1\ntap UICanvas/PREFAB_LAST_CONFIRM_POP/YES\nwait 1");
        Assert.Contains("[ed1_1]", s.Play("show " + Ed + "Contents"));
        Assert.DoesNotContain("LAST_CONFIRM", s.Play("show UICanvas"));
        ToTheResult(s, 4);
        string result = s.Play("show " + Ed + "Result");
        Assert.Contains("EdTitle \"Calling\"", result);
        Assert.True(GameData.Instance.IsEdCleared("1"));
        // The saved scene is already back at the alley's first scene on the result page, before
        // BackTitle is tapped.
        Assert.Equal("SCENE_ALLEY_FIRST", GameData.Instance.SceneString);
        s.Play("tap " + Ed + "Result/BtnGroup/BackTitle");
        Assert.Contains("\"Did you enjoy \\nLost Cat story?\"", s.Play("show " + Ed + "Review"));
        // YES on the review prompt opens the store link and sets IsReview; after the wait the
        // title is showing.
        string opened = s.Play("tap " + Ed + "Review/YES\nwait 6");
        Assert.Contains("url: market://details?id=app.bratavex.lostcat", opened);
        Assert.True(GameData.Instance.IsReview);
        string title = s.Play("show UICanvas");
        Assert.Contains("TitlePrefab", title);
        Assert.DoesNotContain("Memory off", title);
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void AnotherChoiceRunsTheFailureEnding()
    {
        var s = AtTheLastStage();
        s.Play("tap " + Stage + "SEL_3\ntap UICanvas/PREFAB_LAST_CONFIRM_POP/YES\nwait 1");
        Assert.Contains("[ed3_1]", s.Play("show " + Ed + "Contents"));
        Assert.False(GameData.Instance.GetEventFlg("FLG_ROOF_LAST_STAGE"));
        Assert.Empty(s.Errors);
    }

    [Fact]
    public void ReviewStarsOpenTheMailOrTheStore()
    {
        var s = AtTheLastStage();
        s.Play("tap " + Stage + "SEL_1\ntap UICanvas/PREFAB_LAST_CONFIRM_POP/YES\nwait 1");
        ToTheResult(s, 4);
        s.Play("tap " + Ed + "Result/BtnGroup/BackTitle");
        string stars = Ed + "Review/Stars";
        // This first touch leaves the Decide button hidden; the touch at 567 275 then picks two
        // stars, with star 3 shown as off.
        s.Play("touch 667 375");
        Assert.DoesNotContain("Decide", s.Play("show " + stars));
        s.Play("touch 567 275");
        string two = s.Play("show " + stars);
        // Appending a newline makes the match need the line to end right after "2 [review_star]",
        // so a star 2 marked off would fail it.
        Assert.Contains("2 [review_star]\n", two + "\n");
        Assert.Contains("3 [review_star] off", two);
        s.Play("tap " + stars + "/Decide");
        // With two stars, Decide leads to the mail popup; after the drag across to five stars, it
        // leads to the store popup instead.
        Assert.Contains("url: mailto:support%40mail.example", s.Play("tap UICanvas/PREFAB_REVIEW_MAIL/YES"));
        s.Play("drag 467 275 867 275");
        Assert.Contains("5 [review_star]\n", s.Play("show " + stars) + "\n");
        s.Play("tap " + stars + "/Decide");
        Assert.Contains("url: market://details?id=com.example.playroom", s.Play("tap UICanvas/PREFAB_REVIEW_STORE/YES"));
        Assert.Empty(s.Errors);
    }
}
