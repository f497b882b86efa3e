// Stand-in for the Google Mobile Ads plug-in (not the real SDK): a full-screen ad that always
// fills unless a test set MobileAds.NextLoadError; Show opens and closes it at once.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        private readonly string m_AdUnitId;
        private readonly AdLoader m_Loader = new AdLoader("interstitial");

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loader.Load(m_AdUnitId,
                () => OnAdLoaded?.Invoke(this, EventArgs.Empty),
                message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public bool IsLoaded()
        {
            return m_Loader.IsLoaded;
        }

        public void Show()
        {
            if (!m_Loader.Show()) return;

            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Loader.Print("destroyed");
        }
    }
}
