/*
 * Shows the in-game HUD in response to GameController events. When a round starts it reveals the
 * HUD, hides the hand, shows the high score to two decimals and triggers the timer's "Show"
 * animation. A game over shows the game-over panel, and coin updates refresh the coins label.
 * Every frame the game clock is split into seconds and hundredths labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDController : MonoBehaviour {
    public GameObject hudObject;
    public GameObject hand;
    public GameObject gameOver;
    public Animator m_TimerAnimator;

    public Text secondLabel, milisecondLabel, highScoreLabel, coinsLabel;

    void OnDestroy()
    {
        GameController.OnGameStarting -= OnGameStarting;
        GameController.OnGameOver -= ShowGameOver;
        GameController.OnCoinUpdated -= UpdateCoin;
    }

    /// <summary>
    /// Handlers are added in Awake so they are in place before GameController's Start raises
    /// OnCoinUpdated.
    /// </summary>
    void Awake()
    {
        GameController.OnGameStarting += OnGameStarting;
        GameController.OnGameOver += ShowGameOver;
        GameController.OnCoinUpdated += UpdateCoin;
        secondLabel.text = "0";
        milisecondLabel.text = "00";
        coinsLabel.text = "0";
        highScoreLabel.text = "0";
    }

    void OnGameStarting()
    {
        ShowHUD();
        hand.SetActive(false);
        // Two fixed decimals, so a stored 12.3 shows as "12.30".
        highScoreLabel.text = string.Format("{0:0.00}",SaveController.HighScore);
        m_TimerAnimator.SetTrigger("Show");
    }

    public void ShowHUD()
    {
        hudObject.SetActive(true);
    }

    public void HideHUD()
    {
        hudObject.SetActive(false);
    }

    void ShowGameOver()
    {
        gameOver.SetActive(true);
    }

    void UpdateCoin()
    {
        coinsLabel.text = GameController.Coins.ToString();
    }

    void Update()
    {
        // Both labels come from the one rounded text: the seconds stand before the decimal point,
        // the hundredths after it. E.g. 12.345 formats "12.35", giving "12" and "35".
        string time = GameController.GameTime.ToString("0.00");
        secondLabel.text = time.Substring(0, time.Length - 3);
        milisecondLabel.text = time.Substring(time.Length - 2);
    }   
}
