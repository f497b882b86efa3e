/*
 * Loads the inspector-chosen scene by its build index as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    [SerializeField]
    private Garletra.Utils.Scene m_SceneToLoad;

    private void Start()
    {
        SceneManager.LoadScene(m_SceneToLoad.BuildIndex);
    }
}
