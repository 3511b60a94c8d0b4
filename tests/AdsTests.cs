/*
 * Tests the ad manager by starting the example at Start, loading scenes, running frames and
 * reading what the ad code prints. Shown counts interstitials as occurrences of
 * "HandleInterstitialOpened" in the captured output, so each shown ad must print it exactly once.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests
{
    // Interstitials shown while the action ran.
    private static int Shown(Action run) { return Play.Printed(run).Split("HandleInterstitialOpened").Length - 1; }

    /// <summary>
    /// Play.Begin empties the engine and clears the scripts' statics, so the Instance read after
    /// these two frames is set during this run.
    /// </summary>
    private static AdsManager Started()
    {
        Play.Begin("Start");
        Play.Frames(2);
        return AdsManager.Instance;
    }

    [Fact]
    public void StartShowsOneBannerCachesAnAdAndLoadsAnInterstitialAndNoneWithShowAdsOff()
    {
        string printed = Play.Printed(() => Started());
        Assert.Equal(AdPosition.Bottom, Assert.Single(BannerView.OnScreen).Position);
        Assert.Contains("Unity: DidCacheAd", printed);
        Assert.Contains("HandleInterstitialLoaded event received.", printed);

        // Begin again empties BannerView.OnScreen, so the check below sees only the NoAds manager,
        // which has showAds off.
        Play.Begin("Levels");
        Engine.AddScene("NoAds", () =>
        {
            AdsManager off = new GameObject("AdsManager").AddComponent<AdsManager>();
            off.BannerAndroidID = "example-banner";
            off.showAds = false;
        });
        Play.Load("NoAds");
        Play.Frames(2);
        Assert.Empty(BannerView.OnScreen);
    }

    [Fact]
    public void EachPauseShowsOneInterstitial()
    {
        Started();
        Play.Load("Game");
        Play.Frames(2);
        // Each end of a run is expected to show exactly one interstitial within three frames, and
        // a second end must still show one.
        for (int run = 0; run < 2; run++)
            Assert.Equal(1, Shown(() => { GameMenu.Instance.OnEnd(false); Play.Frames(3); }));
        Assert.Equal(1, Shown(() => { MApplication.instance.pause = true; Play.Frames(10); }));
    }

    [Fact]
    public void MenuScenesAndTheTimerShowInterstitials()
    {
        AdsManager ads = Started();
        foreach (string scene in new[] { "Levels", "Game", "Settings", "Start", "Levels" })
            Assert.Equal(scene == "Levels" || scene == "Settings" ? 1 : 0, Shown(() => { Play.Load(scene); Play.Frames(2); }));
        // The AdsManager that came with Start again has removed itself.
        Assert.Same(ads, Assert.Single(Object.FindObjectsOfType<AdsManager>()));
        ads.showInterstitialOnTimer = true;
        ads.interstitialTime = 1;
        // With the timer on and interstitialTime 1, 125 frames must yield exactly two
        // interstitials.
        Assert.Equal(2, Shown(() => Play.Frames(125)));
    }

    [Fact]
    public void ShowInterestialPrefersAdMobThenAdBuddiz()
    {
        AdsManager ads = Started();
        // The first call must go through the path that prints the opened event without DidShowAd,
        // and the second through the one that prints DidShowAd.
        string first = Play.Printed(ads.ShowInterestial), second = Play.Printed(ads.ShowInterestial);
        Assert.Contains("HandleInterstitialOpened", first);
        Assert.DoesNotContain("DidShowAd", first);
        Assert.Contains("Unity: DidShowAd", second);
    }

    [Fact]
    public void DisableAdsLeavesNoBannerAndNoInterstitialUntilEnabled()
    {
        AdsManager ads = Started();
        ads.DisableAds();
        Assert.Empty(BannerView.OnScreen);
        string printed = Play.Printed(() => { Play.Load("Levels"); Play.Frames(2); ads.ShowInterestial(); });
        Assert.DoesNotContain("HandleInterstitialOpened", printed);
        Assert.DoesNotContain("DidShowAd", printed);
        ads.EnableAds();
        Assert.Single(BannerView.OnScreen);
        Assert.Equal(1, Shown(() => { Play.Load("Settings"); Play.Frames(2); }));
    }

    [Fact]
    public void ExitAdsQuitsWhenAnAdCloses()
    {
        // Each pass restarts through Started; with either useAdMob value, showing with exitAds set
        // must request a quit at once.
        foreach (bool admob in new[] { true, false })
        {
            AdsManager ads = Started();
            ads.exitAds = true;
            ads.useAdMob = admob;
            ads.ShowInterestial();
            Assert.True(Engine.QuitRequested);
        }
    }
}
