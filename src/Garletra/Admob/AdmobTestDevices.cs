/*
 * Keeps named test device ids in a Resources-loaded asset and exposes only the ids as a static
 * array, which the ad components add to each request when test devices are on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garletra.Admob
{
    public class AdmobTestDevices : ScriptableObject
    {
        [SerializeField] private List<TestDeviceNamexID> m_TestDevices = new List<TestDeviceNamexID>();

        public static string[] TestDevices
        {
            get
            {
                // The array is built once from the list and then cached, so list edits made after
                // the first read are not seen while the static field holds the array.
                if (m_TestDevicesID == null)
                {
                    m_TestDevicesID = new string[Instance.m_TestDevices.Count];
                    for (int i = 0; i < Instance.m_TestDevices.Count; i++) 
                        m_TestDevicesID[i] = Instance.m_TestDevices[i].DeviceID;
                }

                return m_TestDevicesID;
            }
        }

        private static string[] m_TestDevicesID;
        
        private static AdmobTestDevices m_Instance;
        private static AdmobTestDevices Instance
        {
            get
            {
                if (m_Instance == null) m_Instance = Resources.Load<AdmobTestDevices>("AdmobTestDevices");

                return m_Instance;
            }
        }
    }

    [System.Serializable]
    public class TestDeviceNamexID
    {
        [SerializeField] string m_Alias;
        [SerializeField] string m_DeviceID;

        public string Alias => m_Alias;
        public string DeviceID => m_DeviceID;
    }
}
