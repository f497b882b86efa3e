/*
 * Demo screen for an AdmobRewardedVideo: OnGUI shows the initializer and load status, offers a
 * Show button only once a video is loaded, and shows a "Player Rewarded" label while a countdown
 * set by HandleAdRewarded is above zero.
 */
using UnityEngine;

namespace Garletra.Admob.Example
{
    public class ExampleRewardedVideo : MonoBehaviour
    {
        [SerializeField] private AdmobRewardedVideo m_RewardedVideo;
        [SerializeField] private GUISkin m_GUISkin;

        private float m_ShowRewardCounter;

        private void OnDestroy()
        {
            m_RewardedVideo.OnAdOpening -= HandleAdOpened;
            m_RewardedVideo.OnAdClosed -= HandleAdClosed;
            m_RewardedVideo.OnAdRewarded -= HandleAdRewarded;
        }

        private void OnGUI()
        {
            GUI.skin = m_GUISkin;

            GUILayout.BeginArea(new Rect(0, Screen.height * 0.5f - 200, Screen.width, 400));
            GUILayout.Label("Admob Initializer status: " + (AdmobInitializer.IsInitialized ? "Initialized" : "Not Initialized"));
            GUILayout.Label("Admob Rewarded Video status: " + (m_RewardedVideo.IsLoaded ? "Ready" : "Loading"));

            if (m_RewardedVideo.IsLoaded)
            {
                if (GUILayout.Button("Show Rewarded Video"))
                {
                    // The open and close handlers are added on each click, and each removes itself
                    // when it runs.
                    m_RewardedVideo.OnAdOpening += HandleAdOpened;
                    m_RewardedVideo.OnAdClosed += HandleAdClosed;

                    m_RewardedVideo.Show();
                }
            }

            // The countdown drops by Time.deltaTime on each OnGUI call, so the label stays until
            // the 3 seconds set by HandleAdRewarded are used up.
            if (m_ShowRewardCounter > 0)
            {
                m_ShowRewardCounter -= Time.deltaTime;

                GUILayout.Label("Player Rewarded");
            }

            GUILayout.EndArea();
        }

        private void HandleAdOpened()
        {
            m_RewardedVideo.OnAdOpening -= HandleAdOpened;
        }

        private void HandleAdClosed()
        {
            m_RewardedVideo.OnAdClosed -= HandleAdClosed;
        }

        public void HandleAdRewarded()
        {
            m_ShowRewardCounter = 3f;
        }
    }
}
