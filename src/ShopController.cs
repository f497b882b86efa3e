/*
 * Shows and hides the shop panels and keeps a static open flag that GameController reads to ignore
 * start taps while the shop is shown. Both openers share Open, which hides the logo. The character
 * opener also shows the character panel and logs the visit, while the caddie opener hides that
 * panel. Close restores the logo.
 */
using UnityEngine;

public class ShopController : MonoBehaviour{
    public GameObject shopMenu;
    public GameObject characterShop;
    public GameObject gameLogo;

    static bool isOpened = false;
    public static bool IsOpened { get { return isOpened; } }
    
    static ShopController instance;
    public static ShopController Instance
    {
        get
        {
            // Finds the scene instance on first access and keeps it.
            if(instance == null)
            {
                instance = FindObjectOfType<ShopController>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Both panels start hidden whatever their state in the scene.
    /// </summary>
    void Start()
    {
        shopMenu.SetActive(false);
        characterShop.SetActive(false);
    }
    public void OpenCaddieShop()
    {
        characterShop.SetActive(false);
        Open();
    }

    public void OpenCharacterShop()
    {
        characterShop.SetActive(true);
        Open();
        Garletra.Firebase.Analytics.FirebaseAnalyticsHelper.EventCustom("menu_shop");
        Garletra.Firebase.Analytics.FirebaseAnalyticsHelper.EventSelectContent("menu","shop");
    }

    private void Open()
    {
        isOpened = true;
        gameLogo.SetActive(false);
        shopMenu.SetActive(true);
    }

    public void Close()
    {
        isOpened = false;
        shopMenu.SetActive(false);
        gameLogo.SetActive(true);
    }
}
