/*
 * Keeps one persistent Facebook SDK bootstrapper that initializes the SDK if needed and logs app
 * activation at startup and on each resume.
 */
using Facebook.Unity;
using UnityEngine;

namespace Garletra.Facebook
{
    public class FacebookInitializer : MonoBehaviour
    {
        private static FacebookInitializer m_Instance;

        private void Awake()
        {
            if (m_Instance != null && m_Instance != this)
            {
                // Only this component is destroyed, and its GameObject stays in the scene.
                Destroy(this);
                return;
            }

            m_Instance = this;
            // Detached to the root first, because DontDestroyOnLoad only works on root objects.
            transform.SetParent(null);
            DontDestroyOnLoad(this);

            if (FB.IsInitialized)
                FB.ActivateApp();
            else
                FB.Init(FB.ActivateApp);
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Check the pauseStatus to see if we are in the foreground
            // or background
            if (!pauseStatus)
            {
                //app resume
                if (FB.IsInitialized)
                    FB.ActivateApp();
                else
                    FB.Init(FB.ActivateApp);
            }
        }
    }
}
