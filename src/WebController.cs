/*
 * Hides the splash object at start and opens a fixed store page for iOS or Android through the
 * platform's URL opener.
 */
using UnityEngine;

public class WebController : MonoBehaviour 
{
    public GameObject splash;
    public float secondsLimit = 15f;

    void Start()
    {
        splash.SetActive(false);
    }
    void Update()
    {

    }

    public void OpenIOS()
    {
        Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
    }
    public void OpenAndroid()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.rushout");
    }
}
