using UnityEngine;

namespace Garletra.Admob
{
    /// <summary>
    /// Ad unit or app id per platform; the ad components read the iOS one in iOS builds.
    /// </summary>
    [System.Serializable]
    public class AdmobPlatform
    {
        [SerializeField] private string m_Android;
        [SerializeField] private string m_iOS;

        public string Android => m_Android;
        public string iOS => m_iOS;
    }
}
