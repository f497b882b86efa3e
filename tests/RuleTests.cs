/*
 * Checks the game's rules through the test harness. Each test starts the game or the examples on a
 * fresh engine and save, then drives it with typed commands, reflection on non-public statics, or
 * direct calls to save and controller classes. It asserts on label texts, child object names,
 * printed output or saved values. Helpers at the top read a named label, set the gift cooldown,
 * set the game clock, and build the game-over screen under chosen conditions. Tests that change
 * the static game time set it back to zero in a finally block, because that field outlives the
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Garletra.Extensions;
using Garletra.Pool;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Chars = CharacterEnemyShop.Characters;

public class RuleTests
{
    private static string Text(string name)
    {
        // Find returns null when no active object has that name, so this throws rather than giving
        // an empty text.
        return Harness.Find(name).GetComponent<Text>().text;
    }

    // Saved gift time in whole seconds, set early in a second so the cooldown reads exactly that.
    private static void SetGiftIn(int seconds)
    {
        while (DateTime.UtcNow.Millisecond >= 500) Thread.Sleep(5);
        // The gift time is stored as an absolute UTC moment. The wait above puts that moment in
        // the first half of a second, which is what lets the later cooldown read come out at the
        // whole number of seconds asked for.
        SaveController.FreeGiftDateTime = DateTime.UtcNow.AddSeconds(seconds);
    }

    // The bars the game-over screen puts in its grid on the first crying loop.
    private static string GameOverBars(int games, bool adLoaded, int giftIn, int coins, bool hint = false)
    {
        // Each call restarts the game, so the session count, coins, hint flag and gift time below
        // apply to this round only. The session count is written straight into the non-public
        // static instead of playing that many games.
        Harness.StartGame();
        Harness.SetStatic(typeof(GameController), "gamesPlayedSession", games);
        SaveController.ShowJoystickHint = hint;
        SaveController.Coins = coins;
        // A giftIn of zero keeps the fresh save's gift time, which SaveDefaultsAndKeys shows
        // counts as ready.
        if (giftIn > 0) SetGiftIn(giftIn);
        if (!adLoaded)
        {
            // To leave no ad loaded, the next load is made to fail and Show is called. The
            // assertion below confirms IsLoaded is then false, and true when this is skipped.
            MobileAds.NextLoadError = "no fill";
            AdmobRewardedVideoSingleton.Instance.Show();
        }
        Assert.Equal(adLoaded, AdmobRewardedVideoSingleton.Instance.IsLoaded);
        GameOver gameOver = Engine.SceneOrder().Select(go => go.GetComponent<GameOver>()).First(g => g != null);
        // OnGameOver is non-public, so it is invoked by reflection on the first GameOver component
        // in scene order, with argument 1. The short wait lets the screen fill its grid.
        typeof(GameOver).GetMethod("OnGameOver", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gameOver, new object[] { 1 });
        Harness.Run("wait 0.02");
        // The result is the grid's child names in order, joined by spaces, for example "video gift
        // prize".
        return string.Join(" ", Enumerable.Range(0, gameOver.grid.childCount).Select(i => gameOver.grid.GetChild(i).name));
    }

    private static void SetTime(float time)
    {
        Harness.SetStatic(typeof(GameController), "gameTime", time);
    }

    [Fact]
    public void GameOverBarsFollowGamesAdGiftAndCoins()
    {
        // Arguments are games this session, ad loaded, seconds until the gift, and coins. The last
        // two cases differ in the ad and one coin: 80 coins with an ad gives only prize, while 79
        // coins without an ad gives only video.
        Assert.Equal("video gift prize", GameOverBars(1, true, 0, 0));
        Assert.Equal("hint", GameOverBars(2, true, 7200, 0, hint: true));
        Assert.Equal("gift prize", GameOverBars(3, false, 7200, 0));
        Assert.Equal("gift prize", GameOverBars(2, true, 300, 0));
        Assert.Equal("prize", GameOverBars(4, true, 7200, 80));
        Assert.Equal("video", GameOverBars(4, false, 7200, 79));
    }

    [Fact]
    public void FreeGiftTimeShowsHoursAndMinutesOrMinutesAndSeconds()
    {
        // 3725 s is 1 h 2 min 5 s and is shown as hours and minutes, with the seconds dropped. 125
        // s is 2 min 5 s and is shown as minutes and seconds.
        GameOverBars(1, true, 3725, 0);
        Assert.Equal("in 1h02m", Text("gift time"));
        GameOverBars(2, true, 125, 0);
        Assert.Equal("in 2m05s", Text("gift time"));
    }

    [Fact]
    public void HudTimerSplitsSecondsAndHundredths()
    {
        Harness.StartGame();
        var hud = UnityEngine.Object.FindObjectOfType<HUDController>();
        try
        {
            // 2.999998 must show "3" and "00", not "2" and "99". 100.07 keeps the leading zero in
            // "07".
            foreach (var (time, seconds, hundredths) in new[] { (12.25f, "12", "25"), (0.5f, "0", "50"), (100.07f, "100", "07"), (2.999998f, "3", "00") })
            {
                SetTime(time);
                // The labels only change on a frame, so each time set needs a short wait before
                // reading.
                Harness.Run("wait 0.02");
                Assert.Equal((seconds, hundredths), (hud.secondLabel.text, hud.milisecondLabel.text));
            }
        }
        finally
        {
            SetTime(0);
        }
    }

    [Fact]
    public void SaveDefaultsAndKeys()
    {
        Harness.StartExamples(4);
        // Deleting every key after the scene starts makes each read below come from the save's
        // defaults.
        PlayerPrefs.DeleteAll();
        Assert.Equal((Chars.Farmer, CharacterEnemyShop.Enemy.Chicken), (SaveController.CharacterSelected, SaveController.EnemySelected));
        Assert.Equal((0, 0, 0, 0, 0f), (SaveController.Coins, SaveController.FreeGiftCount, SaveController.GamesPlayed, SaveController.EggsCollected, SaveController.HighScore));
        Assert.True(SaveController.SoundEnabled && SaveController.VibrateEnabled && SaveController.RunTutorial && SaveController.ShowJoystickHint);
        Assert.Equal(1f, SaveController.EggDropPercentage);
        Assert.True(FreeGiftController.IsFreeGiftReady);
        // A stored 2 reads as sound off, so the flag is not simply any nonzero value.
        PlayerPrefs.SetInt("sound", 2);
        Assert.False(SaveController.SoundEnabled);
        SaveController.UnlockCharacter("Knight");
        SaveController.CharacterPlayed("Knight");
        SaveController.CharacterPlayed("Bat");
        Assert.True(PlayerPrefs.HasKey("Knight_UNLOCKED") && PlayerPrefs.HasKey("characterPlayed_Knight"));
        // After unlocking Knight and playing Knight and Bat, one character is unlocked, no enemy
        // is unlocked, and one of each was played. Bat therefore counts as an enemy.
        Assert.Equal((1, 0, 1, 1), (SaveController.CharactersUnlocked, SaveController.EnemiesUnlocked, SaveController.CharactersPlayedCount, SaveController.EnemiesPlayedCount));
    }

    [Fact]
    public void BalanceRowsWithATimeStartWavesAndOthersJoinTheLast()
    {
        // Each row holds two enemies on screen, one type, and the given time tags.
        string Row(string time, string type) => "<wave>" + time + "<enemiesOnScreen>2</enemiesOnScreen><type>" + type + "</type></wave>";
        // The middle row has timeMin but no timeMax. The counts below show that it adds its Big
        // enemy to the first wave instead of starting a wave of its own.
        var balance = GameBalance.LoadFromText("<balance><player><vel>3</vel></player><waves>"
            + Row("<timeMin>0</timeMin><timeMax>10</timeMax>", "Small") + Row("<timeMin>5</timeMin>", "Big")
            + Row("<timeMin>10</timeMin><timeMax>20</timeMax>", "Big") + "</waves></balance>");
        Assert.Equal(2, balance.enemyWaves.Count);
        Assert.Equal(new[] { EnemyStats.Type.Small, EnemyStats.Type.Big }, balance.enemyWaves[0].enemies.Select(e => e.type));
        Assert.Equal((0f, 10f, 2), (balance.enemyWaves[0].timeMin, balance.enemyWaves[0].timeMax, balance.enemyWaves[0].spawnInfo.enemiesOnScreen));
        Assert.Equal((10f, 20f), (balance.enemyWaves[1].timeMin, balance.enemyWaves[1].timeMax));
        Assert.Single(balance.enemyWaves[1].enemies);
    }

    [Fact]
    public void WaveTierFollowsTheWaveBoundsAndEndsPastTheLast()
    {
        try
        {
            // Lower bounds are inclusive: 10 is tier 1 and 45 is tier 3. From 1000 on, the tier is
            // -1.
            foreach (var (time, tier) in new[] { (0f, 0), (9.99f, 0), (10f, 1), (25f, 2), (44.99f, 2), (45f, 3), (999.9f, 3), (1000f, -1) })
            {
                SetTime(time);
                Assert.Equal(tier, LevelDesign.CurrentWaveTier);
            }
        }
        finally
        {
            SetTime(0);
        }
    }

    [Fact]
    public void PrizePoolHoldsCharactersThenEnemiesWithoutRandom()
    {
        Harness.StartExamples(4);
        // 300 draws are expected to reach all 15 entries of the prize pool, and Random never
        // appears.
        string[] draws = Enumerable.Range(0, 300).Select(_ => PrizeController.SortCharacter()).Distinct().ToArray();
        Assert.Equal(15, draws.Length);
        Assert.DoesNotContain("Random", draws);
        // Farmer is at 0, Leprechaun at 9, Chicken at 10 and Bat at 14, so characters fill 0–9 and
        // enemies 10–14. A name missing from the pool gives -1.
        Assert.Equal(new[] { 0, 9, 10, 14, -1 }, new[] { "Farmer", "Leprechaun", "Chicken", "Bat", "Random" }.Select(PrizeController.CharacterIndex));
        Assert.True(PrizeController.IsCharacter("Farmer"));
        Assert.False(PrizeController.IsCharacter("Chicken") || PrizeController.IsCharacter("Random"));
    }

    [Fact]
    public void ShopItemsShowNamesPricesAndInfoButtons()
    {
        Assert.Equal(("Fire Elemental", "Creepy Buster"), (ItemShop.GetName("FireElemental"), ItemShop.GetName("CreepyBuster")));
        // With the last flag false the name is hidden as "???". The enemy Gargoyle is still named
        // with the same flags.
        Assert.Equal(("???", "Demon"), (ItemShop.GetName(Chars.Demon, true, false), ItemShop.GetName(Chars.Demon, true, true)));
        Assert.Equal("Gargoyle", ItemShop.GetName(CharacterEnemyShop.Enemy.Gargoyle, true, false));
        Harness.StartGame();
        Harness.Run("click shop");
        Assert.Equal(("$0.99", "$1.99"), (Text("Knight price"), Text("Leprechaun price")));
        Assert.Equal(("Farmer", "Knight", "???", "???"), (Text("Farmer name"), Text("Knight name"), Text("Demon name"), Text("Gargoyle name")));
        Assert.Null(Harness.Find("Farmer buy"));
        Assert.Null(Harness.Find("Knight info"));
        Assert.NotNull(Harness.Find("Leprechaun info"));
        Assert.NotNull(Harness.Find("CreepyBuster info"));
        Assert.NotNull(Harness.Find("CreepyBuster buy"));
        SaveController.UnlockCharacter("Demon");
        // After the unlock, the scene is reloaded and the shop reopened so the list is built again
        // from the save.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        Harness.Run("wait 0.1", "click shop", "wait 0.02");
        Assert.Equal("Demon", Text("Demon name"));
    }

    [Fact]
    public void RandomPicksAnUnlockedCharacter()
    {
        Harness.StartGame();
        SaveController.UnlockCharacter("Knight");
        var picks = Enumerable.Range(0, 40).Select(_ =>
        {
            // Setting Random stores a concrete pick. With Farmer and Knight unlocked, 40 picks
            // give only those two, and a random enemy resolves to Chicken.
            GameController.CharacterSelected = Chars.Random;
            return GameController.CharacterSelected;
        });
        Assert.Equal(new[] { Chars.Farmer, Chars.Knight }, picks.Distinct().OrderBy(c => c));
        GameController.EnemySelected = CharacterEnemyShop.Enemy.Random;
        Assert.Equal(CharacterEnemyShop.Enemy.Chicken, GameController.EnemySelected);
    }

    [Fact]
    public void LeavingTheShopRestartsOnlyAfterAChange()
    {
        Harness.StartGame();
        // Opening and leaving the shop with no change logs no retry event. A 300 px drag to the
        // right selects Random, and leaving after that prints the retry event.
        Harness.Run("click shop", "click back");
        Assert.DoesNotContain("game_over_retry", Harness.Printed);
        Harness.Run("click shop", "drag 540 1200 840 1200 0.2", "wait 0.3", "click back");
        Assert.Equal(Chars.Random, SaveController.CharacterSelected);
        Assert.Contains("[Firebase] game_over_retry", Harness.Printed);
    }

    [Fact]
    public void EscapesCountOnlyWhileARoundRuns()
    {
        Harness.StartGame();
        GameObject big = UnityEngine.Object.FindObjectOfType<SpawnController>().bigEnemyPrefab;
        // A big enemy at x 10 before the first tap is not counted. The same enemy after the tap
        // and a 2.5 s wait is counted once.
        UnityEngine.Object.Instantiate(big).transform.position = new Vector3(10, 0);
        Harness.Run("wait 0.1");
        Assert.Equal(0, SaveController.EnemiesBigEscaped);
        Harness.Run("tap 540 1000", "wait 2.5");
        UnityEngine.Object.Instantiate(big).transform.position = new Vector3(10, 0);
        Harness.Run("wait 0.1");
        Assert.Equal(1, SaveController.EnemiesBigEscaped);
    }

    [Fact]
    public void JoystickMovesThePlayerOnlyPastItsForceThreshold()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        Transform player = Harness.Find("player").transform;
        Input.Press(new Vector2(540, 600));
        Harness.Run("wait 0.3");
        // Moving 11 px from the press leaves the player at x 0 (to three decimals). Moving 14 px
        // pushes the player past 0.5, so the threshold lies between these two distances.
        Input.Move(new Vector2(551, 600));
        Harness.Run("wait 0.3");
        Assert.Equal(0f, player.position.x, 3);
        Input.Move(new Vector2(554, 600));
        Harness.Run("wait 0.3");
        Input.Release();
        Assert.True(player.position.x > 0.5f);
    }

    [Fact]
    public void ShopListCentresTheClosestChild()
    {
        Harness.StartGame();
        // A 170 px left drag centres Knight at x 540. From Knight, a 140 px drag snaps back to
        // Knight and a 160 px drag moves on to Skimo.
        Harness.Run("click shop", "drag 540 1200 370 1200 0.2", "wait 0.3");
        Assert.Equal(Chars.Knight, CharacterEnemyShop.characterCentered.type);
        Assert.Equal(540f, Harness.Find("Knight").transform.position.x, 1);
        Harness.Run("drag 540 1200 400 1200 0.2", "wait 0.3");
        Assert.Equal(Chars.Knight, CharacterEnemyShop.characterCentered.type);
        Harness.Run("drag 540 1200 380 1200 0.2", "wait 0.3");
        Assert.Equal(Chars.Skimo, CharacterEnemyShop.characterCentered.type);
    }

    [Fact]
    public void PoolTopsUpPutsBackOnlyItsOwnAndClearKeepsTheQueue()
    {
        Harness.StartExamples(4);
        GameObject prefab = Engine.Prefab(new GameObject("P"));
        // Warming to 5 tops the pool up, and asking for 2 does not shrink it. Get takes from this
        // same queue and activates the object, and Put returns the object inactive.
        Queue<GameObject> queue = ObjectPoolSystem.Warm(prefab, 3);
        Assert.Equal(5, ObjectPoolSystem.Warm(prefab, 5).Count);
        Assert.Equal(5, ObjectPoolSystem.Warm(prefab, 2).Count);
        GameObject used = ObjectPoolSystem.Get(prefab);
        Assert.True(used.activeSelf);
        Assert.Equal(4, queue.Count);
        ObjectPoolSystem.Put(used);
        Assert.False(used.activeSelf);
        Assert.Equal(5, queue.Count);
        var foreign = new GameObject("F");
        ObjectPoolSystem.Put(foreign);
        // After Clear and one frame, both the pooled object and the foreign one compare as
        // destroyed. Warming again hands back the same queue object, holding one entry.
        ObjectPoolSystem.Clear(prefab);
        Harness.Run("wait 0.02");
        Assert.True(foreign == null && used == null);
        Assert.Same(queue, ObjectPoolSystem.Warm(prefab, 1));
        Assert.Single(queue);
        // Even after the only queued object is destroyed, Get still returns a live object.
        UnityEngine.Object.Destroy(queue.Peek());
        Harness.Run("wait 0.02");
        Assert.True(ObjectPoolSystem.Get(prefab));
    }

    [Fact]
    public void RandomBetweenTwoConstUsesFloatsUnlessBothAreZero()
    {
        Harness.StartExamples(4);
        var ints = new RandomBetweenTwoConst(1, 3);
        // The whole-number bounds 1 and 3 only ever give 1 or 2. The float bounds stay within
        // 0.5–1.5 inclusive, and a zero minimum with a nonzero maximum still gives fractional
        // values.
        Assert.Equal(new[] { 1f, 2f }, Enumerable.Range(0, 50).Select(_ => ints.Random()).Distinct().OrderBy(f => f));
        Assert.Equal((1f, 3f), (ints.Min, ints.Max));
        var floats = new RandomBetweenTwoConst(0.5f, 1.5f);
        float[] values = Enumerable.Range(0, 50).Select(_ => floats.Random()).ToArray();
        Assert.All(values, f => Assert.InRange(f, 0.5f, 1.5f));
        Assert.Contains(values, f => f != 1f);
        Assert.Equal((0.5f, 1.5f), (floats.Min, floats.Max));
        Assert.Equal(0f, new RandomBetweenTwoConst().Random());
        var fromZero = new RandomBetweenTwoConst(0f, 2f);
        Assert.Contains(Enumerable.Range(0, 20).Select(_ => fromZero.Random()), f => f > 0 && f < 2);
    }

    [Flags]
    private enum Keys : long { None = 0, A = 1, B = 2, High = 1L << 40 }

    [Fact]
    public void HasFlagNeedsEveryBitOfTheFlag()
    {
        // The flags live in a long with bit 40 set, so the check must hold beyond 32 bits. None
        // counts as present. A|B fails because B is missing.
        Enum keys = Keys.A | Keys.High;
        Assert.True(EnumExtensions.HasFlag(keys, Keys.High) && EnumExtensions.HasFlag(keys, Keys.None));
        Assert.False(EnumExtensions.HasFlag(keys, Keys.B) || EnumExtensions.HasFlag(keys, Keys.A | Keys.B));
    }
}
