using UnityEngine;

namespace Garletra.Admob
{
    /// <summary>
    /// Ad unit or app id per platform; only Android is read by the ad components.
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
