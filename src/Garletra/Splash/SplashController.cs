/*
 * Plays this object's VideoPlayer as a splash, then loads the next scene in build order. Start
 * waits for the video to begin and then to finish. A touch can skip it when m_CanSkip is set; with
 * m_ForceFirstView, skipping is allowed only once a PlayerPrefs key named after the video object
 * has been saved by an earlier run that finished.
 */
using Garletra.Utils;
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

namespace Garletra.Splash
{
    [RequireComponent(typeof(VideoPlayer))]
    public class SplashController : MonoBehaviour
    {
        [SerializeField] private bool m_CanSkip;

        [SerializeField] private bool m_ForceFirstView;


        private IEnumerator Start()
        {
            var video = GetComponent<VideoPlayer>();

            if (m_CanSkip)
            {
                if (!m_ForceFirstView || (m_ForceFirstView && PlayerPrefs.HasKey(video.name)))
                {
                    StartCoroutine(TryToSkip());
                }
            }

            // Waiting for playback to start first keeps the next loop from ending at once before
            // the video begins.
            while (!video.isPlaying)
                yield return null;

            while (video.isPlaying)
                yield return null;

            LoadNextScene();
        }





        private void LoadNextScene()
        {
            if (m_ForceFirstView)
            {
                PlayerPrefs.SetInt(GetComponent<VideoPlayer>().name, 1);
                PlayerPrefs.Save();
            }

            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex +1);
        }

        private IEnumerator TryToSkip()
        {
            while (true)
            {
                if (UniversalInput.GetInputDown(0))
                    LoadNextScene();

                yield return null;
            }
        }
    }
}
