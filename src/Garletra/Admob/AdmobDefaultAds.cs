/*
 * Holds test ad unit ids in a ScriptableObject asset that is loaded lazily from Resources, and
 * exposes them through static properties so ad components can read them without a reference; the
 * first read loads the asset and caches it for later reads.
 */
using UnityEngine;

namespace Garletra.Admob
{
    public class AdmobDefaultAds : ScriptableObject
    {
        [SerializeField] private AdmobDefaultAdsPlatform m_AndroidAds;
        [SerializeField] private AdmobDefaultAdsPlatform m_iOSAds;

        public static string Banner => Instance.m_AndroidAds.Banner;
        public static string Interstitial => Instance.m_AndroidAds.Interstitial;
        public static string InterstitialVideo => Instance.m_AndroidAds.InterstitialVideo;
        public static string RewardedVideo => Instance.m_AndroidAds.RewardedVideo;
        public static string NativeAdvanced => Instance.m_AndroidAds.NativeAdvanced;
        public static string NativeAdvancedVideo => Instance.m_AndroidAds.NativeAdvancedVideo;

        private static AdmobDefaultAds m_Instance;

        private static AdmobDefaultAds Instance
        {
            get
            {
                // The asset must be named AdmobDefaultAds inside a Resources folder; if none is
                // found, m_Instance stays null, the load is tried again on the next read, and the
                // dereference in the static properties throws.
                if (m_Instance == null) m_Instance = Resources.Load<AdmobDefaultAds>("AdmobDefaultAds");

                return m_Instance;
            }
        }
    }

    /// <summary>
    /// Serializable so each per-platform id set shows up as a nested field in the inspector.
    /// </summary>
    [System.Serializable]
    public class AdmobDefaultAdsPlatform
    {
        [SerializeField] private string m_Banner;
        [SerializeField] private string m_Interstitial;
        [SerializeField] private string m_InterstitialVideo;
        [SerializeField] private string m_RewardedVideo;
        [SerializeField] private string m_NativeAdvanced;
        [SerializeField] private string m_NativeAdvancedVideo;

        public string Banner => m_Banner;
        public string Interstitial => m_Interstitial;
        public string InterstitialVideo => m_InterstitialVideo;
        public string RewardedVideo => m_RewardedVideo;
        public string NativeAdvanced => m_NativeAdvanced;
        public string NativeAdvancedVideo => m_NativeAdvancedVideo;
    }
}
