/*
 * Tests for the game's extra screens and services: popups, the prize draw, the free gift, rewarded
 * video, sound, pets, the caddie shop, saving and store links. Most tests reach the game-over menu
 * through GameOver, then click named UI objects and read Text labels. Stub switches such as
 * RewardBasedVideoAd.NextClosedEarly, Random.InitState and the save file reload fix the outcomes
 * before the step that reads them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using Garletra.Admob;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameExtrasJobTests
{
    // Starts a round, drops an enemy on the player and waits for the menu.
    private static void GameOver()
    {
        // Tapping the screen centre starts the round, and the 2.5 s wait covers the lead-in before
        // play.
        Harness.Run("tap 540 1000", "wait 2.5");
        Enemy(new Vector3(0, -1));
        Harness.Run("wait 5");
    }

    private static GameObject Enemy(Vector3 position)
    {
        // Creates a big enemy from the spawner's prefab. The caller places it, and it is not
        // tracked by the spawner's waves.
        GameObject enemy = UnityEngine.Object.Instantiate(Harness.Find("spawn").GetComponent<SpawnController>().bigEnemyPrefab);
        enemy.transform.position = position;
        return enemy;
    }

    private static string Label(string name)
    {
        return Harness.Find(name).GetComponent<Text>().text;
    }

    private static int Count(string line)
    {
        // The line is escaped so that dots and brackets match literally, and Matches counts
        // occurrences that do not overlap.
        return Regex.Matches(Harness.Printed, Regex.Escape(line)).Count;
    }

    // Rereads the save from disk, dropping what was not written.
    private static void Reload()
    {
        // Setting the path to its own value makes the stub read the file again, so the asserts
        // after each call check only what was flushed.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
    }

    [Fact]
    public void InfoPopupsShowTextOkAndStoreLink()
    {
        Harness.StartGame();
        Harness.Run("click shop", "click Leprechaun info");
        Assert.Equal("Doubles the egg drop rate", Label("popup text"));
        Assert.Null(Harness.Find("popup link"));
        Harness.Run("click popup ok");
        Assert.Null(Harness.Find("popup panel"));
        Harness.Run("click CreepyBuster info");
        Assert.Equal("Play Creepy Buster, the game!", Label("popup text"));
        Harness.Run("click popup link");
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.creepybuster", Harness.Printed);
    }

    [Fact]
    public void PrizeDrawTakesCoinsRevealsUnlocksAndPlays()
    {
        Harness.StartGame();
        // Puts exactly 30 coins above the booster cost, so 30 must remain after the draw is paid.
        SaveController.Coins = PrizeController.BoosterCost + 30;
        GameOver();
        Assert.NotNull(Harness.Find("open prize"));
        Assert.Null(Harness.Find("coins to go"));
        Assert.Contains("[Firebase] game_over_prize_ready", Harness.Printed);
        Harness.Run("click open prize");
        UnityEngine.Random.InitState(3); // draws Plumber, still locked
        Harness.Run("click collect", "wait 0.2");
        Assert.Null(Harness.Find("new")); // not before the draw decides
        Harness.Run("wait 2.3");
        Assert.Equal(30, SaveController.Coins);
        Assert.Equal("Plumber", Label("card name"));
        Assert.NotNull(Harness.Find("new"));
        Assert.True(SaveController.IsCharacterUnlocked("Plumber"));
        Harness.Run("click play prize", "wait 0.5");
        Assert.Equal(CharacterEnemyShop.Characters.Plumber, SaveController.CharacterSelected);
        Assert.Contains("[Audio] play Castle music (loop)", Harness.Printed);
    }

    [Fact]
    public void FreeGiftShowsTimeLeftThenClaims()
    {
        Harness.StartGame();
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The gift date is stored under German formatting and read back under US formatting, so
        // the label shows only if saving and loading the date does not depend on the culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        SaveController.FreeGiftDateTime = DateTime.UtcNow.AddSeconds(3750);
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        GameOver();
        CultureInfo.CurrentCulture = culture;
        // 3750 s is 1 h 2 min 30 s, and the label shows whole minutes, so it reads "in 1h02m".
        Assert.Equal("in 1h02m", Label("gift time"));
        // A date in the past makes the gift claimable, and the short wait lets the menu show the
        // claim button.
        SaveController.FreeGiftDateTime = DateTime.UtcNow.AddSeconds(-1);
        Harness.Run("wait 0.1", "click claim gift", "wait 0.1");
        Assert.Equal(20, SaveController.Coins);
        Assert.Equal(1, SaveController.FreeGiftCount);
        Assert.Null(Harness.Find("claim gift"));
    }

    [Fact]
    public void RewardedVideoGivesCoinsWithSoundMuted()
    {
        Harness.StartGame();
        GameOver();
        AudioSource[] sources = SoundController.Instance.GetComponents<AudioSource>();
        bool mutedDuringAd = false;
        int rewards = 0;
        AdmobRewardedVideoSingleton.Instance.OnAdRewarded += () => { rewards++; mutedDuringAd = sources.All(s => s.mute); };
        // The first video is closed early and gives no reward; the second one pays, so the test
        // expects one reward of 15 coins.
        RewardBasedVideoAd.NextClosedEarly = true;
        Harness.Run("click watch video", "wait 0.1", "click watch video", "wait 0.1");
        Assert.Equal(1, rewards);
        Assert.True(mutedDuringAd);
        Assert.DoesNotContain(sources, s => s.mute);
        Assert.Equal(15, SaveController.Coins);
        Assert.Equal("Received 15 coins", Label("received text"));
    }

    [Fact]
    public void SoundFollowsCharacterEnemyAndSavedToggle()
    {
        Harness.StartGame();
        Assert.Contains("[Audio] play Farm music (loop)", Harness.Printed);
        SaveController.CharacterSelected = CharacterEnemyShop.Characters.Yeti;
        SaveController.EnemySelected = CharacterEnemyShop.Enemy.Dragon;
        GameOver();
        // The first of three sound clicks plays its click sound with sound still on, and the rest
        // are muted; an odd number of toggles leaves sound off for the new round.
        Harness.Run("click sound", "click sound", "click sound", "click play again", "wait 0.5", "tap 540 1000", "wait 2.5");
        Assert.Contains("[Audio] play Click sound" + Environment.NewLine, Harness.Printed);
        Assert.Contains("[Audio] play Click sound (muted)", Harness.Printed);
        Assert.False(SaveController.SoundEnabled);
        Assert.Contains("[Audio] play Ice music (loop) (muted)", Harness.Printed);
        // The Yeti selection chose Ice music and the Dragon selection chose the Dragon loop, both
        // muted by the saved toggle.
        Assert.Contains("[Audio] play Dragon loop (loop) (muted)", Harness.Printed);
    }

    [Fact]
    public void PetsBarkProtectAndSpeedUp()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        GameObject barked = Enemy(new Vector3(-2, -1));
        // Walks toward x = −1, but after 1 s it must be pushed past −2.5, away from the player.
        barked.GetComponent<Enemy>().vel = 1;
        Harness.Run("wait 1");
        Assert.True(barked.transform.position.x < -2.5f);
        Assert.Contains("Text cooldown: 4.0", Harness.Screen());
        // The cooldown text must sit on its holder's position.
        Assert.Equal(Harness.Find("cooldown holder").transform.position, Harness.Find("cooldown").transform.position);
        Harness.Run("tap 540 400", "wait 0.1");
        GameObject player = Harness.Find("player");
        // The tap speeds the player up by 1, to 3.5 units per second, which is checked to 3
        // decimal places.
        Assert.Equal(LevelDesign.PlayerVel + 1, player.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        // An enemy placed on the player is taken by the fairy: the fairy is gone, and the enemy's
        // collider is switched off so it cannot hit again.
        GameObject hitter = Enemy(player.transform.position);
        Harness.Run("wait 0.02");
        Assert.Null(Harness.Find("fairy"));
        Assert.False(hitter.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void CaddieShopListsPricesAndLogsPurchase()
    {
        Harness.StartGame();
        GameOver();
        Harness.Run("click caddie", "wait 0.1");
        Assert.Null(Harness.Find("character shop"));
        string nl = Environment.NewLine;
        // Checks the order of the screen lines: Fairy at 50, then the Twitter row with its button,
        // then the next price.
        Assert.Contains("Text price: 50" + nl + "Text Twitter name: Twitter" + nl + "Button button" + nl + "Text price: 75", Harness.Screen());
        Harness.Run("click button");
        Assert.Contains("trying to purchase upgrade Fairy for rent time Week for 100 money", Harness.Printed);
    }

    [Fact]
    public void SaveWrittenOnGameOverPauseQuitAndDeleted()
    {
        Harness.StartGame();
        GameOver();
        Reload();
        Assert.Equal(1, SaveController.GamesPlayed);
        Assert.True(SaveController.HighScore > 1);
        SaveController.Coins = 42;
        Harness.Run("pause");
        Reload();
        Assert.Equal(42, SaveController.Coins);
        SaveController.Coins = 43;
        Harness.Run("quit");
        Reload();
        Assert.Equal(43, SaveController.Coins);
        Harness.Run("key D");
        Assert.Equal(0, SaveController.Coins);
        Assert.Equal(0, SaveController.GamesPlayed);
    }

    [Fact]
    public void SmallScreensVersionStoreLinksAndCloudFrame()
    {
        Harness.StartGame();
        // 0.1 s of a 2 s clip alone would be 0.05
        Assert.True(Harness.Find("cloud").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime > 0.1f);
        GameOver();
        // The version label reads "build " followed by the version string.
        Assert.Equal("build 1.0", Label("version"));
        Harness.Run("click app store", "click google play");
        Assert.Contains("[OpenURL] https://itunes.apple.com/app/idYOUR_APP_ID", Harness.Printed);
        Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=com.example.rushout", Harness.Printed);
    }

    [Fact]
    public void StartUpServicesInitialiseOnceAndActivate()
    {
        Harness.StartGame();
        GameOver();
        Harness.Run("click play again", "wait 0.5", "resume");
        Assert.Equal(1, Count("[Ads] initialize app-id"));
        Assert.Equal(1, Count("[Facebook] initialized"));
        Assert.Equal(2, Count("[Facebook] app activated"));
        Assert.Contains("[Firebase] level_end", Harness.Printed);
        Assert.Contains("[Firebase] game_over_retry", Harness.Printed);
    }
}
