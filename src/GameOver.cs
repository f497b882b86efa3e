/*
 * Builds the game-over screen when the player's crying event fires, choosing which bars go into
 * the grid from session count, ad and gift availability and coins. Bars are added in a fixed
 * order, so the coroutine then plays each bar's Show animation in that order, one every
 * m_DelayBetweenBars seconds, before handing over to the menu.
 */
using UnityEngine;
using Garletra.Firebase.Analytics;
using System.Collections;

/// <summary>
/// This class controll game over by Player death
/// </summary>
public class GameOver : MonoBehaviour 
{
    public Transform hintBar, videoBar, freeGiftBar, prizeBar;
    public Transform grid;

    public float m_DelayBetweenBars = 0.75f;

	void Start()
    {
        videoBar.gameObject.SetActive(false);
        freeGiftBar.gameObject.SetActive(false);
        prizeBar.gameObject.SetActive(false);

        // Subscribed before the object deactivates itself; the static event still reaches it while
        // inactive, and OnGameOver reactivates it.
        Player.OnLoopCrying += OnGameOver;

        gameObject.SetActive(false);
    }
    void OnDestroy()
    {
        Player.OnLoopCrying -= OnGameOver;
    }

    private void OnGameOver(int loopCount)
    {
        // On a cry with loopCount 1 this object stops listening, so later cries no longer rebuild
        // the screen.
        if(loopCount == 1)
            Player.OnLoopCrying -= OnGameOver;
        
        gameObject.SetActive(true);        

        if(GameController.GamesPlayedOnSession > 1 && SaveController.ShowJoystickHint)
        {
            hintBar.SetParent(grid);
            hintBar.gameObject.SetActive(true);
        }
        if (AdmobRewardedVideoSingleton.Instance != null && AdmobRewardedVideoSingleton.Instance.IsLoaded && (GameController.GamesPlayedOnSession - 1) % 2 == 0)
        {
            videoBar.SetParent(grid);
            videoBar.gameObject.SetActive(true);

            FirebaseAnalyticsHelper.EventCustom("game_over_video_ready");
        }
        // Game 4 with a 600 second cooldown skips this bar, while games 1, 3 and 6, or any
        // cooldown of 300 or less, add it.
        if (GameController.GamesPlayedOnSession == 1 || FreeGiftController.FreeGiftCooldown <= 300 || GameController.GamesPlayedOnSession % 3 == 0)
        {
            freeGiftBar.SetParent(grid);
            freeGiftBar.gameObject.SetActive(true);
        }     
        if(GameController.Coins >= PrizeController.BoosterCost || PrizeController.BoosterCost - GameController.Coins <= 20 || grid.Find(freeGiftBar.name) != null)
        {
            prizeBar.SetParent(grid);
            prizeBar.gameObject.SetActive(true);
        }
        // With nothing chosen the video bar is added anyway, so the grid is never empty when the
        // coroutine starts.
        if (grid.childCount == 0)
        {
            videoBar.SetParent(grid);
            videoBar.gameObject.SetActive(true);
        }

        StartCoroutine (ShowEndScreen());

        FirebaseAnalyticsHelper.EventEarnVirtualCurrency("eggs", GameController.CoinsThisRun);
    }

    private IEnumerator ShowEndScreen()
    {
        for(int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            child.GetComponent<Animator>().SetTrigger("Show");
            
            yield return new WaitForSeconds(m_DelayBetweenBars);
        }

        MenuController.Instance.ShowMenuScreen();
    }

    public void Show()
    {
        gameObject.SetActive(true);

        if(GameController.Coins >= PrizeController.BoosterCost)
        {
            prizeBar.SetParent(grid);
            prizeBar.gameObject.SetActive(true);
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
