// Stand-in for the Google Mobile Ads plug-in (not the real SDK): the shared rewarded video. It
// always fills unless a test set MobileAds.NextLoadError; Show opens it, rewards (unless a test
// set NextClosedEarly) and closes it at once.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        /// <summary>
        /// Test switch: when set, the next shown video is closed before its reward, and the switch
        /// clears.
        /// </summary>
        public static bool NextClosedEarly;

        private readonly AdLoader m_Loader = new AdLoader("rewarded video");

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_Loader.Load(adUnitId,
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

            bool closedEarly = NextClosedEarly;
            NextClosedEarly = false;
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            if (!closedEarly) OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
