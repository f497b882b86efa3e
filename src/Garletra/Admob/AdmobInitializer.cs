using GoogleMobileAds.Api;
using UnityEngine;

namespace Garletra.Admob
{
    /// <summary>
    /// Starts the ad service once per process and publishes the test flags that every ad component
    /// reads.
    /// </summary>
    public class AdmobInitializer : MonoBehaviour
    {
        public static bool IsInitialized => m_IsInitialized;

        public static bool UseTestAds => m_UseTestAdsStatic;
        public static bool UseTestDevices => m_UseTestDevicesStatic;

        private static bool m_IsInitialized = false;
        private static bool m_UseTestAdsStatic = false;
        private static bool m_UseTestDevicesStatic = false;

        [SerializeField] private AdmobPlatform m_AppID;
        [SerializeField] private bool m_UseTestAds;
        [SerializeField] private bool m_UseTestDevices;

        private void Start()
        {
#if UNITY_IOS
            var id = m_AppID.iOS;
#else
            var id = m_AppID.Android;
#endif

            // Static guard: a second initializer in a later scene neither reinitializes nor
            // overrides the first one's test flags.
            if (!m_IsInitialized)
            {
                MobileAds.Initialize(id);
                
                m_IsInitialized = true;
                m_UseTestAdsStatic = m_UseTestAds;
                m_UseTestDevicesStatic = m_UseTestDevices;
            }
        }
    }
}
