using System;
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Garletra.Admob
{
    /// <summary>
    /// Full-screen ad that loads on start, retries after failed loads, and loads a fresh ad after
    /// each close.
    /// </summary>
    public class AdmobInterstitial : MonoBehaviour
    {
        public Action OnAdOpening;
        public Action OnAdClosed;

        [SerializeField] private AdmobPlatform m_AdUnitId;
        private InterstitialAd m_Interstitial;
        [SerializeField] private float m_TimeToTryAgain = 5;
        /// <summary>
        /// False while no ad object exists, such as between a close and the next Request.
        /// </summary>
        public bool IsLoaded => m_Interstitial != null && m_Interstitial.IsLoaded();

        private void OnDestroy()
        {
            if (m_Interstitial != null)
            {
                m_Interstitial.OnAdLoaded -= HandleOnAdLoaded;
                m_Interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
                m_Interstitial.OnAdOpening -= HandleOnAdOpening;
                m_Interstitial.OnAdClosed -= HandleOnAdClosed;

                m_Interstitial.Destroy();
                m_Interstitial = null;
            }
        }

        private IEnumerator Start()
        {
            while (!AdmobInitializer.IsInitialized) yield return null;

            Request();
        }

        private void Request()
        {
            // Retries rather than giving up, so a request made before initialization eventually
            // goes through.
            if (!AdmobInitializer.IsInitialized)
            {
                Debug.LogError(
                    "Admob is not initialized. Please add AdmobInitializer.cs to scene before calling AdmobInterstitial.Request()");
                StartCoroutine(WaitAndTryRequestAgain());
                return;
            }

#if UNITY_IOS
            string id = m_AdUnitId.iOS;
#else
            string id = m_AdUnitId.Android;
#endif

            if (AdmobInitializer.UseTestAds) id = AdmobDefaultAds.Interstitial;

            // A new ad object per request, since a shown interstitial is destroyed on close.
            m_Interstitial = new InterstitialAd(id);

            var builder = new AdRequest.Builder();

            if (AdmobInitializer.UseTestDevices)
                foreach (string device in AdmobTestDevices.TestDevices) builder.AddTestDevice(device);

            AdRequest request = builder.Build();
            m_Interstitial.LoadAd(request);

            m_Interstitial.OnAdLoaded += HandleOnAdLoaded;
            m_Interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        }

        public void Show()
        {
            if (!AdmobInitializer.IsInitialized)
            {
                Debug.LogError(
                    "Admob is not initialized. Please add AdmobInitializer.cs to scene before calling AdmobInterstitial.Request()");
                return;
            }

            if (!IsLoaded)
            {
                Debug.LogError("Ad not ready yet. Please call AdmobInterstitial.IsLoaded before calling Show() method.");
                return;
            }

            // Show handlers are added per show and removed on first call to keep one subscription
            // each.
            m_Interstitial.OnAdClosed += HandleOnAdClosed;
            m_Interstitial.OnAdOpening += HandleOnAdOpening;
            
            m_Interstitial.Show();
        }

        private void HandleOnAdOpening(object sender, EventArgs e)
        {
            if (OnAdOpening != null) OnAdOpening();
            m_Interstitial.OnAdOpening -= HandleOnAdOpening;
        }

        private void HandleOnAdLoaded(object sender, EventArgs args)
        {
            m_Interstitial.OnAdLoaded -= HandleOnAdLoaded;
            m_Interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            m_Interstitial.OnAdLoaded -= HandleOnAdLoaded;
            m_Interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;

            // The failed ad object is destroyed; Request makes a new one after the delay.
            m_Interstitial.Destroy();
            m_Interstitial = null;

            StartCoroutine(WaitAndTryRequestAgain());
        }

        private void HandleOnAdClosed(object sender, EventArgs args)
        {
            if (OnAdClosed != null) OnAdClosed();
            m_Interstitial.OnAdClosed -= HandleOnAdClosed;
            // Destroyed before Request so the next ad gets a fresh object.
            m_Interstitial.Destroy();
            m_Interstitial = null;

            Request();
        }

        private IEnumerator WaitAndTryRequestAgain()
        {
            yield return new WaitForSeconds(m_TimeToTryAgain);

            Request();
        }
    }
}
