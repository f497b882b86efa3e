using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the menu screen after game over and restarts the round by reloading the scene.
/// </summary>
public class MenuController : MonoBehaviour
{
    public GameObject menuScreen;

    /// <summary>
    /// True while the menu screen is shown, so GameController ignores taps.
    /// </summary>
    public static bool IsMenuOpened { get; private set; }

    static MenuController instance;
    /// <summary>
    /// Found lazily in the scene on first access. It stays null if none exists.
    /// </summary>
    public static MenuController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MenuController>();
            }
            return instance;
        }
    }

    void Start()
    {
        IsMenuOpened = false;
        menuScreen.SetActive(false);
        GameController.OnGameRestart += Restart;
    }

    void OnDestroy()
    {
        GameController.OnGameRestart -= Restart;
    }

    public void ShowMenuScreen()
    {
        IsMenuOpened = true;
        menuScreen.SetActive(true);
    }

    void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
