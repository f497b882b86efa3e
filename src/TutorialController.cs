/*
 * Runs a tutorial at game start while the save flag asks for it: a sign moves to three places in
 * turn, and the coroutine waits for the player's arrival event at each before hiding them, showing
 * the escape object and raising OnComplete. The flag is cleared only later, when the player's
 * intro-finish event fires.
 */
using UnityEngine;
using Garletra.Firebase.Analytics;
using System;
using System.Collections;

public class TutorialController : MonoBehaviour
{
    public static Action OnComplete;
    public Transform place1, place2, place3, sign;
    public GameObject escape;

    private bool arrivedPlace1, arrivedPlace2, arrivedPlace3;
    private int step;


    void OnDestroy()
    {
        GameController.OnGameStarting -= RunTutorial;
        Player.OnArrivedAtLocationTutorial -= PlayerArrivedAtLocationTutorial;
        Player.OnFinishIntro -= FinishIntro;
    }
    void Start()
    {
        GameController.OnGameStarting += RunTutorial;

        place1.gameObject.SetActive(false);
        place2.gameObject.SetActive(false);
        place3.gameObject.SetActive(false);
        sign.gameObject.SetActive(false);
        escape.SetActive(false);
    }

    private void RunTutorial()
    {
        if (SaveController.RunTutorial)
        {
            // Unsubscribes only when the tutorial runs, so starts with the flag off keep checking,
            // and a started tutorial never reruns in this object's lifetime.
            GameController.OnGameStarting -= RunTutorial;
            StartCoroutine(Run());
        }
    }
    private IEnumerator Run()
    {
        FirebaseAnalyticsHelper.EventTutorialBegin();

        arrivedPlace1 = arrivedPlace2 = arrivedPlace3 = false;

        place1.gameObject.SetActive(true);
        place2.gameObject.SetActive(true);
        place3.gameObject.SetActive(true);
        sign.gameObject.SetActive(true);
        sign.position = place1.position;

        Player.OnArrivedAtLocationTutorial += PlayerArrivedAtLocationTutorial;

        while (!arrivedPlace1) yield return null;

        sign.position = place2.position;

        while (!arrivedPlace2) yield return null;

        sign.position = place3.position;

        while (!arrivedPlace3) yield return null;

        Player.OnArrivedAtLocationTutorial -= PlayerArrivedAtLocationTutorial;

        place1.gameObject.SetActive(false);
        place2.gameObject.SetActive(false);
        place3.gameObject.SetActive(false);
        sign.gameObject.SetActive(false);

        escape.SetActive(true);

        // Waits for the intro to end before clearing the save flag, so the flag stays set until
        // the intro-finish event fires.
        Player.OnFinishIntro += FinishIntro;

        FirebaseAnalyticsHelper.EventTutorialComplete();

        if (OnComplete != null)
            OnComplete ();
    }
    private void FinishIntro()
    {
        escape.SetActive(false);
        SaveController.RunTutorial = false;
    }
    /// <summary>
    /// Any arrival counts for the place the sign is on, compared with Unity's approximate vector
    /// equality; other positions fall to place 3.
    /// </summary>
    private void PlayerArrivedAtLocationTutorial()
    {
        if (sign.position == place1.position)
            arrivedPlace1 = true;
        else if (sign.position == place2.position)
            arrivedPlace2 = true;
        else 
            arrivedPlace3 = true;
    }
}
