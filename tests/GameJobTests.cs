/*
 * Tests for the main game flow: splash, starting a round, the tutorial, movement, enemy waves,
 * eggs, death, the HUD, replay and the character shop with its store. Each test starts the game
 * scene through Harness.StartGame and drives it by taps, drags, clicks and waits. Save values set
 * directly by a test take effect only after Reload loads the scene again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameJobTests
{
    private static string Label(string name)
    {
        return Harness.Find(name).GetComponent<Text>().text;
    }

    private static int Enemies()
    {
        // Counts only active enemies, so enemies that are switched off do not count.
        return Engine.SceneOrder().Count(go => go.activeInHierarchy && go.GetComponent<Enemy>() != null);
    }

    // Reloads the game scene so it reads a save set by the test.
    private static void Reload()
    {
        // Build index 2 is the game scene, and the 0.1 s run lets its objects start and read the
        // save.
        SceneManager.LoadScene(2);
        Engine.Run(0.1f);
    }

    // Sends a small enemy at the player from its right.
    private static void SendEnemyAtPlayer()
    {
        // Placed 1.5 units to the player's right and turned 180° about z, so it moves left into
        // the player at speed 2.
        GameObject enemy = Object.Instantiate(Object.FindObjectOfType<SpawnController>().smallEnemyPrefab);
        enemy.transform.position = Player.Instance.transform.position + new Vector3(1.5f, 0);
        enemy.transform.localEulerAngles = new Vector3(0, 0, 180);
        enemy.GetComponent<Enemy>().vel = 2;
    }

    [Fact]
    public void BootPlaysSplashThenLoadsGame()
    {
        // Scene 0 is still shown after 1 s and hands over to the game by 4 s. The second start
        // checks that a tap skips the wait.
        Harness.StartGame(0);
        Harness.Run("wait 1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Harness.Run("wait 3");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Harness.StartGame(0);
        Harness.Run("wait 0.5", "tap 540 1000", "wait 1");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Object.FindObjectOfType<GameController>());
    }

    [Fact]
    public void StartARound()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        Assert.True(GameController.IsGameRunning);
        Assert.Equal(1, SaveController.GamesPlayed);
        Assert.Contains("[Firebase] level_start", Harness.Printed);
    }

    [Fact]
    public void FirstRunTutorialLeadsToThreePlacesThenStartsTheRound()
    {
        Harness.StartGame(tutorial: true);
        Harness.Run("tap 540 1000", "wait 0.5", "tap 252 1440", "wait 2.5");
        Assert.Equal(Harness.Find("place 2").transform.position, Harness.Find("sign").transform.position);
        Harness.Run("tap 828 1056", "wait 2.5", "tap 348 288", "wait 1.75");
        Assert.Equal("Escape from the enemies!", Label("escape hint"));
        Assert.Contains("[Firebase] tutorial_complete", Harness.Printed);
        Harness.Run("wait 1");
        Assert.False(SaveController.RunTutorial);
        Assert.Null(Harness.Find("escape hint"));
        Assert.True(GameController.IsGameRunning);
        Assert.Equal(1, SaveController.GamesPlayed);
    }

    [Fact]
    public void MoveByTapAndByJoystick()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5", "tap 732 576", "wait 1.5");
        Assert.True(Vector2.Distance(Player.Instance.transform.position, new Vector2(1, -2)) < 0.1f);
        Harness.Run("drag 540 1000 540 400 3.5");
        // The 3.5 s drag holds the joystick down long enough to reach the wall.
        Assert.InRange(Player.Instance.transform.position.y, -4.71f, -4.69f); // stopped at the bottom wall
        Assert.False(SaveController.ShowJoystickHint);
    }

    [Fact]
    public void EnemyWavesSpawnWalkAndEscape()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        // The round opens with two enemies, and after 9 s the first wave has raised that to three.
        Assert.Equal(2, Enemies());
        Player.Instance.GetComponent<BoxCollider2D>().enabled = false; // no hits: let the waves run
        Harness.Run("wait 9");
        Assert.Contains("[Firebase] wave_1_started", Harness.Printed);
        Assert.Equal(3, Enemies());
        Assert.True(SaveController.EnemiesSmallEscaped > 0);
    }

    [Fact]
    public void WalkingOverAnEggCollectsIt()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        // The egg is placed at (−1, −1), and the tap walks the player over it.
        SpawnController.SpawnCoin(new Vector3(-1, -1), CharacterEnemyShop.Enemy.Chicken);
        Harness.Run("tap 252 768", "wait 1");
        Assert.Equal(1, SaveController.Coins);
        Assert.Equal("1", Label("coins"));
        Assert.Equal(1, SaveController.EggsCollected);
        Assert.Contains("[Audio] play EggCollect sound", Harness.Printed);
    }

    [Fact]
    public void DeathShowsGameOverBarsThenMenu()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 3.5");
        SendEnemyAtPlayer();
        Harness.Run("wait 1");
        Assert.Contains("[Audio] play Hit sound", Harness.Printed);
        Assert.Contains("[Vibrate]", Harness.Printed);
        Assert.True(GameController.isGameOver);
        Assert.True(SaveController.HighScore > 1);
        // The gift appears only after the game-over bars, which take another 1.5 s, and the menu
        // follows 3 s after that.
        Assert.Null(Harness.Find("gift"));
        Harness.Run("wait 1.5");
        Assert.NotNull(Harness.Find("gift"));
        Assert.Null(Harness.Find("menu screen"));
        Harness.Run("wait 3");
        Assert.NotNull(Harness.Find("play again"));
    }

    [Fact]
    public void HUDShowsTimerHighScoreAndCoins()
    {
        Harness.StartGame();
        SaveController.Coins = 7;
        SaveController.HighScore = 12.5f;
        Reload();
        Harness.Run("tap 540 1000", "wait 4.5");
        Assert.Equal("3", Label("seconds"));
        // The two labels together give the round time to two decimals; for example, 3.12 shows as
        // "3" and "12".
        Assert.Equal(GameController.GameTime.ToString("0.00"), Label("seconds") + "." + Label("hundredths"));
        Assert.Equal("12.50", Label("high score"));
        Assert.Equal("7", Label("coins"));
    }

    [Fact]
    public void PlayAgainReloadsTheSceneForANewRound()
    {
        Harness.StartGame();
        Harness.Run("tap 540 1000", "wait 2.5");
        SendEnemyAtPlayer();
        // Six seconds covers the hit and the game-over bars, until the menu with "play again"
        // appears.
        Harness.Run("wait 6");
        GameController before = Object.FindObjectOfType<GameController>();
        Harness.Run("click play again", "wait 0.1");
        Assert.NotSame(before, Object.FindObjectOfType<GameController>());
        Assert.Null(Harness.Find("menu screen"));
        Harness.Run("tap 540 1000", "wait 2.5");
        Assert.True(GameController.IsGameRunning);
        Assert.Equal(2, SaveController.GamesPlayed);
    }

    [Fact]
    public void ShopBrowsingLocksBackAndSavesThePick()
    {
        Harness.StartGame();
        SaveController.UnlockCharacter("Knight");
        Reload();
        // A 300-pixel drag to the left centres the next character. Back stays enabled on the
        // unlocked Knight and is locked on the next character, which is not yet owned.
        Harness.Run("click shop", "wait 0.1", "drag 540 1200 240 1200 0.5", "wait 0.5");
        Assert.Equal(CharacterEnemyShop.Characters.Knight, CharacterEnemyShop.characterCentered.type);
        Assert.True(Harness.Find("back").GetComponent<Button>().interactable);
        Harness.Run("drag 540 1200 240 1200 0.5", "wait 0.5");
        Assert.False(Harness.Find("back").GetComponent<Button>().interactable);
        Harness.Run("click close", "wait 0.1"); // the caddie list's close is covered
        Assert.NotNull(Harness.Find("character shop"));
        // A locked character's name is hidden as "???".
        Assert.Equal("???", Label("Demon name"));
        Harness.Run("drag 240 1200 540 1200 0.5", "wait 0.5", "click back", "wait 0.1");
        Assert.Equal(CharacterEnemyShop.Characters.Knight, SaveController.CharacterSelected);
        Assert.Contains("[Audio] play Castle music", Harness.Printed);
        Assert.Contains("player skeleton Knight", Harness.Screen());
    }

    [Fact]
    public void BuyInTheStoreFailsUnpaidAndUnlocksPaid()
    {
        Harness.StartGame();
        Harness.Run("click shop", "wait 0.1");
        // Three full-width drags move the shop three places, to the Leprechaun.
        for (int i = 0; i < 3; i++) Harness.Run("drag 990 1200 90 1200 0.5", "wait 0.5");
        Assert.Equal(CharacterEnemyShop.Characters.Leprechaun, CharacterEnemyShop.characterCentered.type);
        Harness.Run("click Leprechaun buy");
        Assert.Equal("Processing", Label("popup text"));
        Harness.Run("wait 0.1");
        // The store stub declines the payment until AnswersPaid is set.
        Assert.Equal("Purchase Failed: Payment was declined", Label("popup text"));
        UnityEngine.Purchasing.UnityPurchasing.AnswersPaid = true;
        Harness.Run("click popup ok", "click Leprechaun buy", "wait 0.1");
        Assert.Equal("Leprechaun", Label("popup text"));
        Assert.True(SaveController.IsCharacterUnlocked("Leprechaun"));
        // Owning the Leprechaun raises the egg drop percentage to 2.
        Assert.Equal(2, SaveController.EggDropPercentage);
        Assert.Null(Harness.Find("Leprechaun buy"));
    }

    [Fact]
    public void RestoreUnlocksOnlyWhatTheStoreOwns()
    {
        Harness.StartGame();
        // Restoring before any purchase must unlock nothing.
        Harness.Run("click shop", "wait 0.1", "click restore", "wait 0.1");
        Assert.False(SaveController.IsCharacterUnlocked("Knight"));
        UnityEngine.Purchasing.UnityPurchasing.AnswersPaid = true;
        Harness.Run("drag 540 1200 240 1200 0.5", "wait 0.5", "click Knight buy", "wait 0.1");
        // Wiping the save removes the Knight unlock, so it can come back only from the store's
        // record when the shop is opened again.
        PlayerPrefs.DeleteAll();
        Reload();
        Harness.Run("click shop", "wait 0.1");
        Assert.True(SaveController.IsCharacterUnlocked("Knight"));
    }
}
