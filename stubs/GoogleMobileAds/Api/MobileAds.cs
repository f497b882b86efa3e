// Stand-in for the Google Mobile Ads plug-in (not the real SDK): starts the ad service and holds
// the test switch that makes the next ad load fail.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Test switch: when set, the next LoadAd of any ad fails with this message on a later
        /// frame, and the switch clears. Null means ads fill.
        /// </summary>
        public static string NextLoadError;

        public static void Initialize(string appId)
        {
            Console.WriteLine("[Ads] initialize " + appId);
        }
    }
}
