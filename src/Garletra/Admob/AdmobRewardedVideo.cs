using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;

namespace Garletra.Admob
{
    /// <summary>
    /// Rewarded video built on the shared RewardBasedVideoAd singleton; reloads after each close
    /// and retries failed loads after m_TimeToTryAgain seconds.
    /// </summary>
    public class AdmobRewardedVideo : MonoBehaviour
    {
        public Action OnAdOpening;
        public Action OnAdClosed;
        public Action OnAdRewarded;

        [SerializeField] private AdmobPlatform m_AdUnitId;
        private RewardBasedVideoAd m_RewardBasedVideo;

        [Header("Callback")] [SerializeField] private RewardedVideoEvent m_OnRewarded;
        [SerializeField] private float m_TimeToTryAgain = 5;

        public bool IsLoaded => m_RewardBasedVideo != null && m_RewardBasedVideo.IsLoaded();

        /// <summary>
        /// The ad object is a shared instance, so handlers are only removed, never destroyed, to
        /// leave it usable elsewhere.
        /// </summary>
        private void OnDestroy()
        {
            if (m_RewardBasedVideo != null)
            {
                m_RewardBasedVideo.OnAdLoaded -= HandleOnAdLoaded;
                m_RewardBasedVideo.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                m_RewardBasedVideo.OnAdOpening -= HandleOnAdOpening;
                m_RewardBasedVideo.OnAdClosed -= HandleOnAdClosed;
                m_RewardBasedVideo.OnAdRewarded -= HandleOnAdRewarded;
            }
        }

        private IEnumerator Start()
        {
            while (!AdmobInitializer.IsInitialized) yield return null;

            // Fetched only after initialization; Request and Show rely on this being set.
            m_RewardBasedVideo = RewardBasedVideoAd.Instance;

            Request();
        }

        private void Request()
        {
            if (!AdmobInitializer.IsInitialized)
            {
                Debug.LogError(
                    "Admob is not initialized. Please add AdmobInitializer.cs to scene before calling AdmobRewardedVideo.Request()");
                // Unlike the interstitial, no retry is scheduled here; the caller must request
                // again.
                return;
            }

#if UNITY_IOS
            string id = m_AdUnitId.iOS;
#else
            string id = m_AdUnitId.Android;
#endif

            if (AdmobInitializer.UseTestAds) id = AdmobDefaultAds.RewardedVideo;

            var builder = new AdRequest.Builder();

            if (AdmobInitializer.UseTestDevices)
                foreach (string device in AdmobTestDevices.TestDevices) builder.AddTestDevice(device);

            AdRequest request = builder.Build();
            // The singleton takes the unit id per load rather than at construction.
            m_RewardBasedVideo.LoadAd(request, id);

            m_RewardBasedVideo.OnAdLoaded += HandleOnAdLoaded;
            m_RewardBasedVideo.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        }

        public void Show()
        {
            if (!AdmobInitializer.IsInitialized)
            {
                Debug.LogError(
                    "Admob is not initialized. Please add AdmobInitializer.cs to scene before calling AdmobRewardedVideo.Request()");
                return;
            }

            if (!IsLoaded)
            {
                Debug.LogError("Ad not ready yet. Please call AdmobRewardedVideo.IsLoaded before calling Show() method.");
                return;
            }

            // Per-show handlers, each removed on first call, so repeated shows do not reward
            // twice.
            m_RewardBasedVideo.OnAdClosed += HandleOnAdClosed;
            m_RewardBasedVideo.OnAdOpening += HandleOnAdOpening;
            m_RewardBasedVideo.OnAdRewarded += HandleOnAdRewarded;

            m_RewardBasedVideo.Show();
        }

        private void HandleOnAdLoaded(object sender, EventArgs e)
        {
            Debug.Log("Rewarded Video Ad Loaded");
            m_RewardBasedVideo.OnAdLoaded -= HandleOnAdLoaded;
            m_RewardBasedVideo.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log($"Rewarded Video Failed To Load {args.Message}");

            m_RewardBasedVideo.OnAdLoaded -= HandleOnAdLoaded;
            m_RewardBasedVideo.OnAdFailedToLoad -= HandleOnAdFailedToLoad;

            StartCoroutine(WaitAndTryRequestAgain());
        }

        private void HandleOnAdOpening(object sender, EventArgs e)
        {
            if (OnAdOpening != null) OnAdOpening();
            m_RewardBasedVideo.OnAdOpening -= HandleOnAdOpening;
        }

        private void HandleOnAdClosed(object sender, EventArgs args)
        {
            // Reloads right after close so the next video can be ready; closing before the reward
            // also removes the reward handler, so the next show adds it only once.
            if (OnAdClosed != null) OnAdClosed();

            m_RewardBasedVideo.OnAdClosed -= HandleOnAdClosed;
            m_RewardBasedVideo.OnAdRewarded -= HandleOnAdRewarded;

            Request();
        }

        private void HandleOnAdRewarded(object sender, EventArgs e)
        {
            // Notifies both code subscribers and the inspector callback.
            if (OnAdRewarded != null) OnAdRewarded();
            if (m_OnRewarded != null) m_OnRewarded.Invoke();

            m_RewardBasedVideo.OnAdRewarded -= HandleOnAdRewarded;
        }

        private IEnumerator WaitAndTryRequestAgain()
        {
            yield return new WaitForSeconds(m_TimeToTryAgain);

            Request();
        }
    }

    [System.Serializable]
    public class RewardedVideoEvent : UnityEvent
    {
    }
}
