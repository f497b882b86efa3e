/*
 * Tests for the example scenes and the shared utilities, driven through Harness text commands such
 * as click and wait, and checked against the printed log and the objects in the scene. The ad
 * tests set MobileAds.NextLoadError before the action whose load should fail, then wait past the
 * retry delay to see the ad load again. Each test first calls Harness.StartExamples or StartGame.
 */
using System.Collections.Generic;
using System.Linq;
using Garletra.Admob;
using Garletra.Extensions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// Splitting the log on the text gives one more piece than there are matches: two matches give
    /// three pieces, so the count is 2.
    /// </summary>
    private static int Count(string text)
    {
        return Harness.Printed.Split(text).Length - 1;
    }

    private static GameObject[] Objects(string name)
    {
        // Matches by exact name and does not filter on the active state itself, so pooled objects
        // that are switched off are still counted.
        return Engine.SceneOrder().Where(go => go.name == name).ToArray();
    }

    [Fact]
    public void ExampleMenuLoadsScenesAndBackReturns()
    {
        Harness.StartExamples();
        var buttons = new[] { "Banner", "Interstitial", "Rewarded", "Analytics", "Object Pooling", "Localization" };
        // Example button i opens the scene with build index i + 1, so "Banner" opens 1 and
        // "Localization" opens 6, and Back returns to the menu at 0.
        for (int i = 0; i < buttons.Length; i++)
        {
            Harness.Run("click " + buttons[i], "wait 0.02");
            Assert.Equal(i + 1, SceneManager.GetActiveScene().buildIndex);
            Harness.Run("click Back", "wait 0.02");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        }
    }

    [Fact]
    public void BannerRetriesAFailedLoadThenShowsAndHides()
    {
        Harness.StartExamples();
        // Set before the click so that the banner's first load fails and starts the retry.
        MobileAds.NextLoadError = "no fill";
        Harness.Run("click Banner", "wait 0.1");
        var banner = Object.FindObjectOfType<AdmobBanner>();
        Assert.Contains("[Ads] banner load banner-id (fails: no fill)", Harness.Printed);
        // The banner is still unloaded 4.6 s after the click, and after 5.2 s a second load has
        // succeeded, so the retry falls between the two checks.
        Harness.Run("wait 4.5");
        Assert.False(banner.IsLoaded);
        Assert.False(banner.IsShowing);
        Harness.Run("wait 0.6");
        Assert.Equal(2, Count("[Ads] banner load banner-id"));
        Assert.True(banner.IsLoaded);
        Assert.True(banner.IsShowing);
        banner.Hide();
        Assert.False(banner.IsShowing);
        banner.Show();
        Assert.True(banner.IsShowing);
        // Hide must have printed its log line, even though Show has been called again since.
        Assert.Contains("[Ads] banner hidden", Harness.Printed);
    }

    [Fact]
    public void InterstitialShowsWhenLoadedReloadsAfterCloseAndRetriesAfterAFailure()
    {
        Harness.StartExamples();
        Harness.Run("click Interstitial", "wait 0.1");
        var ad = Object.FindObjectOfType<AdmobInterstitial>();
        Assert.True(ad.IsLoaded);
        // Set after the first load succeeded, so the reload that follows closing the ad is the
        // load that fails.
        MobileAds.NextLoadError = "no fill";
        Harness.Run("click Show Interstitial", "wait 0.1");
        Assert.Contains("[Ads] interstitial shown", Harness.Printed);
        Assert.Contains("[Ads] interstitial load interstitial-id (fails: no fill)", Harness.Printed);
        Harness.Run("click Show Interstitial");
        Assert.Equal(1, Count("[Ads] interstitial shown"));
        // With no ad loaded, a second Show prints an error and shows nothing.
        Assert.Contains("[Error] Ad not ready yet.", Harness.Printed);
        Harness.Run("wait 5");
        Assert.True(ad.IsLoaded);
        // Three loads in total: the first load, the failed reload and the retry. Two destroyed
        // lines come from the closed ad and the failed one.
        Assert.Equal(3, Count("[Ads] interstitial load"));
        Assert.Equal(2, Count("[Ads] interstitial destroyed"));
    }

    [Fact]
    public void RewardedVideoExampleShowsStatusAndRewardsThePlayer()
    {
        Harness.StartExamples();
        Harness.Run("click Rewarded", "wait 0.1");
        string screen = Harness.Screen();
        Assert.Contains("GUI Label: Admob Initializer status: Initialized", screen);
        Assert.Contains("GUI Label: Admob Rewarded Video status: Ready", screen);
        // Makes the reload after the video fail, so the status stays Loading and the Show button
        // stays hidden until the retry, which comes within the next 5.1 s.
        MobileAds.NextLoadError = "no fill";
        Harness.Run("click Show Rewarded Video", "wait 0.1");
        screen = Harness.Screen();
        Assert.Contains("[Ads] rewarded video shown", Harness.Printed);
        Assert.Contains("GUI Label: Player Rewarded", screen);
        Assert.Contains("GUI Label: Admob Rewarded Video status: Loading", screen);
        Assert.DoesNotContain("GUI Button: Show Rewarded Video", screen);
        Harness.Run("wait 5.1");
        screen = Harness.Screen();
        Assert.Contains("GUI Button: Show Rewarded Video", screen);
        // Once the video loads again, the Player Rewarded label is gone as well.
        Assert.DoesNotContain("Player Rewarded", screen);
    }

    [Fact]
    public void ObjectPoolExampleSpawnsAndReturnsCubesAndSpheres()
    {
        Harness.StartExamples();
        Harness.Run("click Object Pooling", "wait 0.1");
        Assert.Equal(3, Objects("Cube(Clone)").Length);
        // Only one of the Sphere clones must be active, while all three Cube clones count whatever
        // their state.
        Assert.Single(Objects("Sphere(Clone)"), go => go.activeSelf);
        Harness.Run("wait 4");
        // The ranges are loose because the counts depend on spawn and return timing over the 4 s.
        Assert.InRange(Count("Dispose called for object Cube(Clone)"), 3, 9);
        Assert.InRange(Count("Dispose called for object Sphere(Clone)"), 3, 9);
        Assert.InRange(Objects("Cube(Clone)").Length, 3, 8);
    }

    [Fact]
    public void UtilitiesServeTheGame()
    {
        Harness.StartGame();
        Assert.Same(Harness.Find("sound").GetComponent<SoundController>(), SoundController.Instance);
        Assert.Same(Harness.Find("ads").GetComponent<AdmobRewardedVideo>(), AdmobRewardedVideoSingleton.Instance);
        Assert.Equal(2.5f, LevelDesign.PlayerVel);
        Assert.Equal(new[] { 2, 3, 4, 5 }, LevelDesign.Waves.Select(w => w.spawnInfo.enemiesOnScreen));
        // Thirty draws are expected to hit all three values; missing one has a chance of about
        // 3·(2/3)^30, roughly 1.5 in 100000.
        Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, 30).Select(_ => new List<int> { 1, 2, 3 }.Random()).Distinct().OrderBy(i => i));
        Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, 30).Select(_ => new[] { 1, 2, 3 }.Random()).Distinct().OrderBy(i => i));
        Harness.StartExamples();
        // After the example scene starts, the Instance must be an object named SoundController.
        Assert.Equal("SoundController", SoundController.Instance.name);
    }
}
