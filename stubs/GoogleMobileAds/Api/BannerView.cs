// Stand-in for the Google Mobile Ads plug-in (not the real SDK): a banner that always fills unless
// a test set MobileAds.NextLoadError.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        private readonly string m_AdUnitId;
        private readonly AdLoader m_Loader = new AdLoader("banner");

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loader.Load(m_AdUnitId,
                () => OnAdLoaded?.Invoke(this, EventArgs.Empty),
                message => OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public void Show()
        {
            m_Loader.Print("shown");
        }

        public void Hide()
        {
            m_Loader.Print("hidden");
        }

        public void Destroy()
        {
            m_Loader.Print("destroyed");
        }
    }
}
