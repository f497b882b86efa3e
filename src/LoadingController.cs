/*
 * Waits three frames, then loads the next scene in build order in the background with activation
 * held back. Unity halts progress at 0.9 while activation is off, so the loop waits for that value
 * before letting the scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class LoadingController : MonoBehaviour
{

    AsyncOperation async;
    public string snapshotSaveName = "insert_snapshot_name_here";
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        async = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            yield return null;
        }
        async.allowSceneActivation = true;
    }

}
