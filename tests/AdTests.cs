/*
 * Runs the ad manager through a full game start against a local HTTP listener that serves the
 * three configuration pages, and reads the platform calls it makes from the call list of the
 * activity returned by the fake UnityPlayer class. Serve picks a free loopback port, answers the
 * three known paths with the test's bodies and any other path with 404, records every requested
 * path in order, and publishes the host in WWW_HOST before StartGame builds the scene. Until then
 * pumps frames until the expected call or stored record appears. The tests read stored PlayerPrefs
 * records, counts of named calls, and retry delays measured with RunSeconds. Each test starts from
 * an empty call list and closes its listener in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// AdBannerManager as the start runs it: the scene is built, the ad configuration pages come from a
/// listener in the test, and the platform calls are read from the shared activity.
/// </summary>
public class AdTests : SceneTest, IDisposable
{
    /// <summary>
    /// Paths the listener answers; the first test asserts that the manager fetches them in exactly
    /// this order, one request each.
    /// </summary>
    const string TypePage = "/AdsConfig/FairyQuestCN-huawei.php";
    const string GapPage = "/AdsConfig/timeControl/InterstitialTimeConfig.php";
    const string LevelPage = "/AdsConfig/timeControl/InterstitialLevelConfig.php";
    /// <summary>
    /// PlayerPrefs keys where the manager keeps the ad type, the interstitial gap and the start
    /// level; tests seed them before the start and read them back afterwards.
    /// </summary>
    const string TypeRecord = "AdsTypeRecordName";
    const string GapRecord = "InterstitialTimeGapRecord";
    const string LevelRecord = "InterstitialLevelStartRecord";
    /// <summary>
    /// Exact strings the activity records for each platform call; Count compares with ==, so they
    /// must match character for character.
    /// </summary>
    const string Banner = "ShowQQBanner()";
    const string Load = "loadQQInterstitial()";
    const string Show = "showQQInterstitial()";

    /// <summary>
    /// Cleared in the constructor so that presence checks and counts only see calls made during the
    /// current test.
    /// </summary>
    readonly List<string> calls = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").calls;
    /// <summary>
    /// Filled on the listener thread under a lock; the tests read it only after Until has seen the
    /// manager finish.
    /// </summary>
    readonly List<string> requests = new List<string>();
    /// <summary>
    /// Stays null in a test that never calls Serve, which is why Dispose uses ?.
    /// </summary>
    HttpListener server;

    public AdTests()
    {
        calls.Clear();
    }

    public void Dispose()
    {
        server?.Close();
    }

    void Serve(string type, string gap, string level)
    {
        Dictionary<string, string> pages = new Dictionary<string, string> { [TypePage] = type, [GapPage] = gap, [LevelPage] = level };
        // Port 0 lets the OS choose a free port; the probe is stopped at once so HttpListener can
        // bind that same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = server = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // A background thread, so a blocked GetContext never keeps the test process alive; Close
        // in Dispose makes GetContext throw, which ends the loop.
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    string path = c.Request.Url.AbsolutePath;
                    lock (requests) requests.Add(path);
                    // On a miss TryGetValue leaves body null, so the 404 response falls back to
                    // the "Not Found" text on the next line.
                    c.Response.StatusCode = pages.TryGetValue(path, out string body) ? 200 : 404;
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not Found");
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                }
            }
            catch (Exception)
            {
                // The listener was closed at the end of the test.
            }
        }) { IsBackground = true }.Start();
        // Set only after the listener has started, so the first request made during StartGame
        // finds it answering; the host has no trailing slash because every page path starts with
        // one.
        Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + port);
    }

    /// <summary>
    /// The start: the host's screen and the HighestStage record first, then the scene and its
    /// first frame.
    /// </summary>
    static AdBannerManager StartGame(int width, int height, int highestStage)
    {
        Screen.SetResolution(width, height, true);
        StageManager.HighestStage = highestStage;
        BuildGame();
        return AdBannerManager.GetInstance();
    }

    /// <summary>
    /// Frames until the configuration coroutine has shown what the test waits for (at most 5 s).
    /// </summary>
    static void Until(Func<bool> done)
    {
        // Each pass runs 0.1 s of game time and sleeps 10 ms of real time so the listener thread
        // can answer; done is checked once more after the loop, so a condition met on the last
        // frame still passes.
        Stopwatch clock = Stopwatch.StartNew();
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            Host.RunFrame(0.1f);
            Thread.Sleep(10);
        }
        Assert.True(done(), "the ad configuration did not finish");
    }

    static bool Stored(string record, int value)
    {
        // The -1 default means a missing record never equals any of the zero-or-above values the
        // tests expect.
        return PlayerPrefs.GetInt(record, -1) == value;
    }

    int Count(string call)
    {
        return calls.FindAll(c => c == call).Count;
    }

    [Fact]
    public void StartReadsStoredTypeFetchesThePagesInTurnStoresThemThenShowsTheBanner()
    {
        // The stored NONE type, together with IsServerAds being false right after the start, shows
        // the start uses the stored record before any page arrives; the answer "3" later turns
        // into ADS_TYPE_QQ.
        PlayerPrefs.SetInt(TypeRecord, AdBannerManager.ADS_TYPE_NONE);
        Serve("3", "12", "2");
        StartGame(1080, 1920, 2);
        Assert.False(AdBannerManager.IsServerAds());

        Until(() => calls.Contains(Banner));
        Assert.Equal(new[] { TypePage, GapPage, LevelPage }, requests);
        Assert.True(AdBannerManager.IsServerAds());
        Assert.Equal(AdBannerManager.ADS_TYPE_QQ, PlayerPrefs.GetInt(TypeRecord, -1));
        Assert.Equal(12, PlayerPrefs.GetInt(GapRecord, -1));
        Assert.Equal(2, PlayerPrefs.GetInt(LevelRecord, -1));
    }

    [Fact]
    public void BannerRaisesTheViewsFollowsDisableAndEnableAndIsRetriedSevenSecondsAfterAFailure()
    {
        Serve("3", "10", "3");
        AdBannerManager ads = StartGame(1080, 1920, 3);
        float viewY = MainView.GetInstance().transform.localPosition.y;
        float engineY = GameEngine.GetInstance().transform.localPosition.y;

        Until(() => calls.Contains(Banner));
        // At 1080x1920 the banner raises both MainView and GameEngine by 42 units from where they
        // stood before the banner call.
        Assert.Equal(viewY + 42, MainView.GetInstance().transform.localPosition.y);
        Assert.Equal(engineY + 42, GameEngine.GetInstance().transform.localPosition.y);

        // The file named by PLAYERPREFS_FILE holds one key, tab, value line per record, so these
        // asserts show DisableAd and EnableAd write AdDisabled to disk at once.
        string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
        ads.DisableAd();
        Assert.Equal("hideQQBanner()", calls[^1]);
        Assert.Contains("AdDisabled\t1", File.ReadAllLines(prefs));
        Assert.False(AdBannerManager.WillDisplayAD());
        ads.EnableAd();
        Assert.Equal(Banner, calls[^1]);
        Assert.Contains("AdDisabled\t0", File.ReadAllLines(prefs));

        // The retry lands at 7 s: 6.5 s of 0.5 s frames after the failure bring no new banner
        // call, and the next 0.5 s brings exactly one.
        int banners = Count(Banner);
        ads.NotifyQQBannerFailed("x");
        RunSeconds(6.5f, 0.5f);
        Assert.Equal(banners, Count(Banner));
        RunSeconds(0.5f, 0.5f);
        Assert.Equal(banners + 1, Count(Banner));
    }

    [Fact]
    public void CachedQQInterstitialIsShownOncePastTheStartLevelAndTheGapAndTheNextIsAskedFor()
    {
        // Gap 1 s and start level 3, while HighestStage is 2, so no banner is shown and the cached
        // interstitial is held back.
        Serve("3", "1", "3");
        AdBannerManager ads = StartGame(1080, 1920, 2);
        Until(() => Stored(LevelRecord, 3));
        Assert.DoesNotContain(Banner, calls);

        ads.NotifyQQInterstitialLoaded("x");
        ads.ShowInterstitialAD();
        Assert.Equal(0, Count(Show));

        // Reaching the start level lets the cached ad show once, asks for the next load and also
        // brings the banner.
        StageManager.HighestStage = 3;
        int loads = Count(Load);
        ads.ShowInterstitialAD();
        Assert.Equal(1, Count(Show));
        Assert.Equal(loads + 1, Count(Load));
        Assert.Contains(Banner, calls);

        // Real time past the 1 s gap; with nothing cached the call shows nothing but asks for
        // another load.
        Thread.Sleep(1100);
        ads.ShowInterstitialAD();
        Assert.Equal(1, Count(Show));
        Assert.Equal(loads + 2, Count(Load));

        ads.NotifyQQInterstitialLoaded("x");
        ads.ShowInterstitialAD();
        Assert.Equal(2, Count(Show));
        // Loaded again right after a show, so the gap has not passed since that show and the count
        // stays at 2.
        ads.NotifyQQInterstitialLoaded("x");
        ads.ShowInterstitialAD();
        Assert.Equal(2, Count(Show));
    }

    [Fact]
    public void QQInterstitialIsLoadedAtSetUpAndRetriedSixSecondsAfterAFailure()
    {
        Serve("3", "10", "3");
        AdBannerManager ads = StartGame(1080, 1920, 3);
        Until(() => calls.Contains(Banner));
        Assert.Equal(1, Count(Load));

        // One load at set-up; after a failure 5.5 s pass without a new load and the sixth second
        // brings it.
        ads.NotifyQQInterstitialFailed("x");
        RunSeconds(5.5f, 0.5f);
        Assert.Equal(1, Count(Load));
        RunSeconds(0.5f, 0.5f);
        Assert.Equal(2, Count(Load));
    }

    [Fact]
    public void AnswerZeroMeansNoAdsAndIsStored()
    {
        Serve("0", "15", "4");
        StartGame(1080, 1920, 5);
        Until(() => Stored(LevelRecord, 4));
        Assert.Equal(AdBannerManager.ADS_TYPE_NONE, PlayerPrefs.GetInt(TypeRecord, -1));
        Assert.Equal(15, PlayerPrefs.GetInt(GapRecord, -1));
        Assert.DoesNotContain(Banner, calls);
        // With type NONE the activity receives no call at all, not even a load or a hide.
        Assert.True(calls.Count == 0, "no ads, yet the activity got: " + string.Join(", ", calls));
    }

    [Fact]
    public void NegativeGapAndUnparsableLevelKeepTheStoredOnes()
    {
        // The seeded 20 and 2 survive the answers "-5" and "x"; IsTimeControlAllowed is true
        // before UpdateTimeControl and false straight after it, with the kept 20 s gap.
        PlayerPrefs.SetInt(GapRecord, 20);
        PlayerPrefs.SetInt(LevelRecord, 2);
        Serve("3", "-5", "x");
        AdBannerManager ads = StartGame(1080, 1920, 2);
        Until(() => calls.Contains(Banner));
        Assert.Equal(20, PlayerPrefs.GetInt(GapRecord, -1));
        Assert.Equal(2, PlayerPrefs.GetInt(LevelRecord, -1));
        Assert.True(ads.IsTimeControlAllowed());
        ads.UpdateTimeControl();
        Assert.False(ads.IsTimeControlAllowed());
    }

    [Fact]
    public void ShortScreenGetsNoBanner()
    {
        Serve("3", "10", "3");
        // The configuration still completes at 768x1024, so the test waits for the level record
        // instead of a banner.
        StartGame(768, 1024, 3);
        Until(() => Stored(LevelRecord, 3));
        Assert.DoesNotContain(Banner, calls);
    }

    [Fact]
    public void WithoutServerQQIsChosenAndTheStoredGapAndLevelStay()
    {
        // No listener is started in this test; QQ is stored in place of the seeded NONE, and with
        // the kept gap of 0 time control stays allowed right after UpdateTimeControl.
        PlayerPrefs.SetInt(TypeRecord, AdBannerManager.ADS_TYPE_NONE);
        PlayerPrefs.SetInt(GapRecord, 0);
        PlayerPrefs.SetInt(LevelRecord, 2);
        AdBannerManager ads = StartGame(1080, 1920, 2);
        Until(() => calls.Contains(Banner));
        Assert.Equal(AdBannerManager.ADS_TYPE_QQ, PlayerPrefs.GetInt(TypeRecord, -1));
        Assert.Equal(0, PlayerPrefs.GetInt(GapRecord, -1));
        Assert.Equal(2, PlayerPrefs.GetInt(LevelRecord, -1));
        ads.UpdateTimeControl();
        Assert.True(ads.IsTimeControlAllowed());
    }
}
