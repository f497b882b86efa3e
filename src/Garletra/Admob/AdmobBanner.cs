using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Garletra.Admob
{
    /// <summary>
    /// Banner that waits for AdmobInitializer, loads once, and retries every m_TimeToTryAgain
    /// seconds after a failed load.
    /// </summary>
    public class AdmobBanner : MonoBehaviour
    {
        public enum InitialState
        {
            VISIBLE,
            HIDDEN
        }

        [SerializeField] private AdmobPlatform m_AdUnitId;
        [SerializeField] private AdPosition m_BannerPosition;
        [SerializeField] private InitialState m_InitialState;
        [SerializeField] private float m_TimeToTryAgain = 5;

        private BannerView m_BannerView;
        private bool m_IsShowing;

        public bool IsLoaded { get; private set; }

        /// <summary>
        /// True only after a successful load and a Show with no later Hide.
        /// </summary>
        public bool IsShowing => m_IsShowing && IsLoaded;

        public bool IsReady => m_BannerView != null && IsLoaded;

        private void OnEnable()
        {
            // Does nothing until Request has created the view; Request applies m_InitialState
            // itself.
            Show();
        }

        private void OnDisable()
        {
            Hide();
        }

        private void OnDestroy()
        {
            if (m_BannerView != null)
            {
                m_BannerView.Destroy();
                m_BannerView = null;
            }
        }

        private IEnumerator Start()
        {
            while (!AdmobInitializer.IsInitialized) yield return null;

            // Requests only after initialization, since the ad service must be started before any
            // request.
            Request();
        }

        private void Request()
        {
#if UNITY_IOS
            string id = m_AdUnitId.iOS;
#else
            string id = m_AdUnitId.Android;
#endif

            // Test mode swaps in the default test unit id from AdmobDefaultAds.
            if (AdmobInitializer.UseTestAds) id = AdmobDefaultAds.Banner;

            // A retry replaces the previous view, so the old one is hidden and destroyed first to
            // avoid two native banners.
            if (m_BannerView != null)
            {
                m_BannerView.Hide();
                m_BannerView.Destroy();
            }

            m_BannerView = new BannerView(id, AdSize.Banner, (GoogleMobileAds.Api.AdPosition) m_BannerPosition);

            // Applied before LoadAd, so a HIDDEN banner stays hidden once it loads.
            if (m_InitialState == InitialState.HIDDEN)
                Hide();
            else if (m_InitialState == InitialState.VISIBLE) Show();

            var builder = new AdRequest.Builder();

            if (AdmobInitializer.UseTestDevices)
                foreach (string device in AdmobTestDevices.TestDevices) builder.AddTestDevice(device);

            AdRequest request = builder.Build();
            m_BannerView.LoadAd(request);

            // Handlers are per request and removed when either result arrives, so each view gets
            // at most one pair.
            m_BannerView.OnAdLoaded += HandleOnAdLoaded;
            m_BannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        }

        private void HandleOnAdLoaded(object sender, System.EventArgs e)
        {
            IsLoaded = true;
            
            m_BannerView.OnAdLoaded -= HandleOnAdLoaded;
            m_BannerView.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
        }

        private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            IsLoaded = false;

            m_BannerView.OnAdLoaded -= HandleOnAdLoaded;
            m_BannerView.OnAdFailedToLoad -= HandleOnAdFailedToLoad;

            StartCoroutine(WaitAndTryRequestAgain());
        }

        private IEnumerator WaitAndTryRequestAgain()
        {
            yield return new WaitForSeconds(m_TimeToTryAgain);

            Request();
        }

        public void Show()
        {
            if (m_BannerView != null)
            {
                m_BannerView.Show();

                m_IsShowing = true;
            }
        }

        public void Hide()
        {
            if (m_BannerView != null)
            {
                m_BannerView.Hide();

                m_IsShowing = false;
            }
        }
    }
}
