/*
 * Exercises MessageWindow's pop-ups on a built scene, finding each window as a "(Clone)" child of
 * the MessageWindow object and reading its labels, sprites and position frame by frame. The tests
 * cover which windows replace or exclude others, slide timing, the first stage's tutorial chain,
 * the goal and splash banners with what follows them, friend requests, and the guards against
 * repeated or early calls.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The pop-up jobs through MessageWindow as the start joins it. Frames are 0.1 s, so each 0.2 s
/// tween step takes exactly two frames, starting the frame after MoveTo.
/// </summary>
public class PopupTests : SceneTest
{
    /// <summary>
    /// Expected text of the tutorial's second step, compared verbatim with the label.
    /// </summary>
    const string WELL_DONE = "干得好，收集需要的元素来完成这个关卡！";

    static MessageWindow MW { get { return MessageWindow.GetInstance(); } }

    /// <summary>
    /// Null once the window has been destroyed, since Transform.Find returns null when no child has
    /// that name.
    /// </summary>
    static Transform Win(string name) { return MW.transform.Find(name + "(Clone)"); }

    static string Text(Transform w, string path) { return w.Find(path).GetComponent<UILabel>().text; }

    static float Alpha(GameEngine engine, int x, int y) { return engine.GetCubeScriptWithTarget(x, y).GetComponent<UISprite>().alpha; }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Host.RunFrame(0.1f);
        }
    }

    static int Count(string name)
    {
        int n = 0;
        for (int i = 0; i < MW.transform.childCount; i++)
        {
            GameObject child = MW.transform.GetChild(i).gameObject;
            // Counts live children with exactly the clone name, so a second copy from a repeated
            // show would make the count 2.
            n += child && child.name == name + "(Clone)" ? 1 : 0;
        }
        return n;
    }

    [Fact]
    public void WarningAndMessageReplaceEachOtherAndHideRemovesThemKeepingTheType()
    {
        BuildGame();
        MW.ShowMessage("title", "sure?", MessageWindow.MESSAGE_WINDOW_QUIT_GAME);
        Assert.Equal("sure?", Text(Win("MessageWindow"), "Message-Label"));
        Assert.Equal(MessageWindow.MESSAGE_WINDOW_QUIT_GAME, MW.Type);

        // The warning takes the message window's place after one frame, and the next message
        // removes the warning in the same way.
        MW.ShowWarning("careful");
        Frames(1);
        Assert.Null(Win("MessageWindow"));
        Transform warning = Win("WarningWindow");
        Assert.Equal(0f, warning.localPosition.y);
        Assert.Equal(-85f, warning.localPosition.z);
        Assert.Equal("careful", Text(warning, "Message-Label"));
        Assert.True(MW.IsMessageWindowOn());
        Assert.Equal(MessageWindow.MESSAGE_WINDOW_WARNING, MW.Type);

        MW.ShowMessage("title", "again", MessageWindow.MESSAGE_WINDOW_GIVE_UP_GAME);
        Frames(1);
        Assert.Null(Win("WarningWindow"));
        // Hide removes the window but leaves Type at the last message's type.
        MW.Hide();
        Frames(1);
        Assert.False(MW.IsMessageWindowOn());
        Assert.Null(Win("MessageWindow"));
        Assert.Equal(MessageWindow.MESSAGE_WINDOW_GIVE_UP_GAME, MW.Type);
    }

    [Fact]
    public void WindowSlidesInAndOutInTwoStepsAndPauseHoldsTheBoardUntilClosed()
    {
        GameEngine engine = BuildGame();
        MW.ShowBoostPurchaseWindow(2);
        Transform w = Win("BoostPurchaseWindow");
        Assert.Equal("PropItem2", w.Find("boostIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal("24", Text(w, "price-Label"));
        // The window starts one screen height up, overshoots to -40 after two frames, settles at 0
        // after two more; closing reverses this and the window is gone four frames after the
        // close.
        Assert.Equal(1136f, w.localPosition.y);
        Frames(2);
        Assert.Equal(-40f, w.localPosition.y);
        Frames(2);
        Assert.Equal(0f, w.localPosition.y);

        MW.CloseBoostPurchaseWindow();
        Frames(2);
        Assert.Equal(-40f, w.localPosition.y);
        Frames(1);
        Assert.True(w.localPosition.y > 0f);
        Frames(1);
        Assert.Null(Win("BoostPurchaseWindow"));

        MW.ShowPauseWindow();
        // The pause window stops game time at once and keeps it stopped while shown; closing
        // resumes it within one frame.
        Assert.False(engine.GameTimePlaying());
        Frames(4);
        Assert.Equal(0f, Win("PauseWindow").localPosition.y);
        Assert.False(engine.GameTimePlaying());
        MW.ClosePauseWindow();
        Frames(1);
        Assert.True(engine.GameTimePlaying());
        Assert.Null(Win("PauseWindow"));
    }

    [Fact]
    public void DailyBonusListScrollsFiveRowsFromTheTenthItem()
    {
        BuildGame();
        PlayerPrefs.SetInt("DailyBonusCheckedNum", 9);
        MW.ShowDailyBonusWindow();
        UIPanel panel = Win("DailyBonusWindow").Find("bonusPanel").GetComponent<UIPanel>();
        Assert.Equal(0f, panel.transform.localPosition.y);
        Assert.Equal(0f, panel.clipRange.y);
        MW.CloseDailyBonusWindow();
        Frames(1);

        // From the tenth checked item the panel moves up 275, five rows of 55, while the clip
        // centre moves down by the same 275, so the visible area stays where it was.
        PlayerPrefs.SetInt("DailyBonusCheckedNum", 10);
        MW.ShowDailyBonusWindow();
        panel = Win("DailyBonusWindow").Find("bonusPanel").GetComponent<UIPanel>();
        Assert.Equal(275f, panel.transform.localPosition.y);
        Assert.Equal(-275f, panel.clipRange.y);
        Assert.Equal(550f, panel.clipRange.w);
    }

    [Fact]
    public void FirstStageStartsWithItsTutorialCoveringTheBoardAndClosingRunsTheNextStepOnce()
    {
        GameEngine engine = BuildGame();
        Transform banner = Win("TrainingWindow");
        Assert.Equal(-36f, banner.localPosition.y);
        Assert.Equal("拖动元素匹配三消！", Text(banner, "message"));
        Assert.Null(Win("StageTargetBanner"));
        // The tutorial covers the board at alpha 0.3 except the cell at (2,3), which stays at 1
        // together with the hint.
        Assert.Equal(0.3f, Alpha(engine, 0, 0));
        Assert.Equal(1f, Alpha(engine, 2, 3));
        Assert.Equal(1f, GameHint.GetInstance().fromMark.alpha);
        Assert.True(MW.IsStageTrained(1));

        // Each close advances the chain one step: the second step at y 20, then nothing; each
        // close restores full alpha.
        MW.CloseTrainingBanner();
        Frames(1);
        Assert.Null(Win("TrainingWindow"));
        Assert.Equal(1f, Alpha(engine, 0, 0));
        Transform next = Win("TrainingWindowEx");
        Assert.Equal(WELL_DONE, Text(next, "message"));
        Assert.Equal(20f, next.localPosition.y);

        MW.CloseTrainingBanner();
        Frames(1);
        Assert.Null(Win("TrainingWindowEx"));
        engine.CoverCubesExceptPos(new[] { 2, 3 });
        MW.ShowImageTrainingBannerEx("mud", false, 10, 30, 36);
        Transform image = Win("TrainingImageWindowEx");
        Assert.Equal(10f, image.localPosition.x);
        Assert.Equal(50f, image.localPosition.y);
        Assert.Equal("CubeMud1", image.Find("icon").GetComponent<UISprite>().spriteName);
        MW.CloseTrainingBanner();
        Frames(1);
        Assert.Null(Win("TrainingImageWindowEx"));
        Assert.Equal(1f, Alpha(engine, 0, 0));

        // Once the tutorial chain is done, the goal banner opens and no tutorial comes back.
        MW.ShowStageTargetBanner();
        Assert.NotNull(Win("StageTargetBanner"));
        Assert.Null(Win("TrainingWindow"));
    }

    [Fact]
    public void GoalBannerShowsTheGatherGoalClosesOnThe121stFrameThenReviewHintAndViewMove()
    {
        GameEngine engine = BuildGame();
        UserManager.GetInstance().Stage = 12;
        GameBottomBannerView bottom = GameBottomBannerView.GetInstance();
        bottom.boostUnlockStages = new[] { 12 };
        bottom.boostHintX = 100;
        bottom.boostHintY = 300;
        MW.ShowStageTargetBanner();
        Transform banner = Win("StageTargetBanner");
        Assert.Equal("Gather required charm items\nYou have 30 moves", Text(banner, "Label"));
        Assert.True(banner.Find("GatherGoal").gameObject.activeSelf);
        Assert.False(banner.Find("BossGoal").gameObject.activeSelf);
        // Four frames to slide in, then it holds for 121 frames and starts leaving on the next.
        Frames(4);
        Assert.Equal(0f, banner.localPosition.y);
        Frames(121);
        Assert.Equal(0f, banner.localPosition.y);
        Frames(1);
        Assert.True(banner.localPosition.y < 0f);
        Assert.Null(Win("ReviewWindow"));
        Assert.False(engine.IsViewWindowMoving());

        // Only after the banner is gone do the review window (starting one screen up), the boost
        // hint for unlock stage 12 and the view move begin; the hint's y is the set 300 minus the
        // root's magic height.
        Frames(3);
        Assert.Null(Win("StageTargetBanner"));
        Assert.Equal(1136f, Win("ReviewWindow").localPosition.y);
        Transform hint = Win("BoostTrainingWindow");
        Assert.Equal(MessageWindow.MESSAGE_TRAINING_BOOSTER_EX_1, Text(hint, "cObjs/message"));
        Assert.Equal(100f, hint.localPosition.x);
        Assert.Equal(300f - MyUIRoot.GetInstance().GetMagicHeight(), hint.localPosition.y);
        Assert.True(engine.IsViewWindowMoving());
    }

    [Fact]
    public void NoReviewPromptOnceTheReviewIsRewarded()
    {
        BuildGame();
        UserManager.GetInstance().Stage = 12;
        UserRewardManager.GetInstance().ReviewRewarded = true;
        MW.ShowStageTargetBanner();
        // The immediate close takes one frame, and with the review rewarded nothing follows it.
        MW.CloseStageTargetBannerIm();
        Frames(1);
        Assert.Null(Win("StageTargetBanner"));
        Assert.Null(Win("ReviewWindow"));
    }

    [Fact]
    public void SplashBannerClosesOnThe61stFrameThenSplashTimeStarts()
    {
        GameEngine engine = BuildGame();
        MW.ShowSplashTimeBanner();
        Transform banner = Win("SplashTimeBanner");
        Frames(4);
        Assert.Equal(0f, banner.localPosition.y);
        // The splash banner holds for 61 frames; Splashing turns on only once the banner has been
        // removed.
        Frames(61);
        Assert.Equal(0f, banner.localPosition.y);
        Frames(1);
        Assert.True(banner.localPosition.y < 0f);
        Assert.False(engine.Splashing);
        Frames(3);
        Assert.Null(Win("SplashTimeBanner"));
        Assert.True(engine.Splashing);
    }

    [Fact]
    public void StageFailedAndOutOfMovesExcludeEachOtherAndTheFirstFailureHintShowsOnce()
    {
        BuildGame();
        // The first stage's tutorial and its next step go first.
        MW.CloseTrainingBanner();
        MW.CloseTrainingBanner();
        // While the out-of-moves window is open, a stage failure is not shown.
        MW.ShowOutMovesWindow();
        MW.StageFailed(true);
        Assert.NotNull(Win("OutMovesWindow"));
        Assert.Null(Win("StageFailedWindow"));

        MW.CloseOutMovesWindow();
        MW.StageFailed(true);
        // Opened after the failure, the out-of-moves window is gone within three frames; the
        // first-failure flag and its hint come only on the fourth, when the failed window has slid
        // in.
        MW.ShowOutMovesWindow();
        Frames(3);
        Assert.Null(Win("OutMovesWindow"));
        Assert.False(LifeManager.GetInstance().IsFirstFailling());
        Assert.Null(Win("TrainingWindowEx"));
        Frames(1);
        Assert.Equal(0f, Win("StageFailedWindow").localPosition.y);
        Assert.True(LifeManager.GetInstance().IsFirstFailling());
        Assert.Equal("你失败了，不过别担心，第一个小时内是不会消耗生命的，放心玩吧！", Text(Win("TrainingWindowEx"), "message"));

        MW.StageFailedClose();
        MW.CloseTrainingBanner();
        Frames(1);
        // A second failure shows the failed window without the hint.
        MW.StageFailed(true);
        Frames(4);
        Assert.Equal(0f, Win("StageFailedWindow").localPosition.y);
        Assert.Null(Win("TrainingWindowEx"));
    }

    [Fact]
    public void FriendRequestLooksUpTheNameKeepsTheLastMessageAndPicksTheProfilePicture()
    {
        BuildGame();
        FacebookLeaderboardPannel.GetInstance().friends["42"] = "Ann";
        Texture2D picture = new Texture2D(50, 50);
        UserProfileImageManager.GetInstance().profiles["42"] = picture;
        Material fallback = FacebookPlayer.GetInstance()._playerMDefault;

        // The name comes from the leaderboard's friends by id, and the picture from the stored
        // profile through a new material.
        MW.ShowFriendAppRequest("42", null, "Here is a life", MessageWindow.FRIEND_APP_REQUEST_TYPE_LIFE);
        Transform w = Win("FriendAppRequestWindow");
        Assert.Equal("Ann", Text(w, "FriendName-Label"));
        Assert.Equal("Here is a life", Text(w, "Message-Label"));
        Material material = w.Find("FriendProfile-Texture").GetComponent<UITexture>().material;
        Assert.NotSame(fallback, material);
        Assert.Same(picture, material.mainTexture);
        MW.CloseFriendAppRequest();
        Frames(1);

        // A given name is used as is, a null message keeps the previous message text, and an id
        // without a profile gets the fallback material.
        MW.ShowFriendAppRequest("7", "Bob", null, MessageWindow.FRIEND_APP_REQUEST_TYPE_LIFE);
        w = Win("FriendAppRequestWindow");
        Assert.Equal("Bob", Text(w, "FriendName-Label"));
        Assert.Equal("Here is a life", Text(w, "Message-Label"));
        Assert.Same(fallback, w.Find("FriendProfile-Texture").GetComponent<UITexture>().material);
    }

    [Fact]
    public void GuardsRepeatedShowsEarlyFailureMidSlideCloseAndTrainingReset()
    {
        BuildGame();
        UserManager.GetInstance().Stage = 5;
        MW.ShowStageTargetBanner();
        MW.ShowStageTargetBanner();
        MW.ShowPauseWindow();
        MW.ShowPauseWindow();
        // Repeated shows leave one window each.
        Frames(1);
        Assert.Equal(1, Count("StageTargetBanner"));
        Assert.Equal(1, Count("PauseWindow"));
        // A close issued one frame into the slide-in is dropped: five frames later the banner sits
        // at 0.
        MW.CloseStageTargetBanner();
        Frames(5);
        Assert.Equal(0f, Win("StageTargetBanner").localPosition.y);

        // Without the argument a failure is not shown while moves remain; with StageMoves at 0 it
        // opens at once.
        MW.StageFailed();
        Frames(1);
        Assert.Null(Win("StageFailedWindow"));
        StageManager.GetInstance().StageMoves = 0;
        MW.StageFailed();
        Assert.NotNull(Win("StageFailedWindow"));

        MW.SetStageTrained(2);
        MW.SetStageTrained(121);
        // The reset clears the trained flag for stage 2 but keeps it for stage 121.
        MW.ResetStageTrainFlag();
        Assert.False(MW.IsStageTrained(2));
        Assert.True(MW.IsStageTrained(121));
    }
}
