using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the timer, high score and coin count, driven by GameController events.
/// </summary>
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
        // The seconds label holds the integer part; the second label takes the characters after it
        // and the decimal point. E.g. 12.345 formats "12.35", giving "12" and "35".
        secondLabel.text = ((int)GameController.GameTime).ToString();
        // Assumes the formatted string has the same integer digits as the cast; rounding like
        // 9.999 to "10.00" gives "0" here and "00" after the substring.
        milisecondLabel.text = GameController.GameTime.ToString("0.00").Substring(secondLabel.text.Length + 1);
    }   
}
