/*
 * Main menu that draws three labeled rows of buttons with immediate-mode GUI, each button loading
 * the scene whose build index comes from a serialized Scene field; OnGUI applies the assigned skin
 * and redraws all rows on every GUI event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Scene = Garletra.Utils.Scene;

namespace Garletra.Example
{
	public class ExampleMainMenuUI : MonoBehaviour
    {
        [SerializeField] private GUISkin m_GUISkin;

        /// <summary>
        /// Each field's BuildIndex is the value passed to SceneManager.LoadScene.
        /// </summary>
        [Header("Scenes")]
        [SerializeField] private Scene m_AdmobBannerScene,
            m_AdmobInterstitialScene,
            m_AdmobRewardedVideoScene,
            m_FirebaseAnalyticsScene,
            m_PoolingObjectsScene,
            m_LocalizationScene;

        private void OnGUI()
        {
            GUI.skin = m_GUISkin;

            DisplayAdmobButtons();
            
            DisplayFirebaseButtons();

            DisplayUtilsButtons();
        }

        private void DisplayAdmobButtons()
        {
            // Each row is a full-width area 200 pixels tall; the rows start at y 50, 250 and 450,
            // so they stack without overlapping.
            GUILayout.BeginArea(new Rect(0, 50, Screen.width, 200));
            GUILayout.Label("AdMob");

            // The horizontal group puts the row's buttons side by side so they share the width,
            // while the label above stays on its own line.
            GUILayout.BeginHorizontal();
            // GUILayout.Button returns true only for the click event, so the scene loads once and
            // replaces the current one.
            if (GUILayout.Button("Banner"))
                SceneManager.LoadScene(m_AdmobBannerScene.BuildIndex);

            if (GUILayout.Button("Interstitial"))
                SceneManager.LoadScene(m_AdmobInterstitialScene.BuildIndex);

            if (GUILayout.Button("Rewarded"))
                SceneManager.LoadScene(m_AdmobRewardedVideoScene.BuildIndex);

            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }
        
        private void DisplayFirebaseButtons()
        {
            GUILayout.BeginArea(new Rect(0, 250, Screen.width, 200));
            GUILayout.Label("Firebase");
    
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Analytics"))
                SceneManager.LoadScene(m_FirebaseAnalyticsScene.BuildIndex);
            GUILayout.EndHorizontal();
        
            GUILayout.EndArea();
        }
        
        private void DisplayUtilsButtons()
        {
            GUILayout.BeginArea(new Rect(0, 450, Screen.width, 200));
            GUILayout.Label("Utils");
    
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("Object Pooling"))
                SceneManager.LoadScene(m_PoolingObjectsScene.BuildIndex);
            
            if (GUILayout.Button("Localization"))
                SceneManager.LoadScene(m_LocalizationScene.BuildIndex);
            GUILayout.EndHorizontal();
        
            GUILayout.EndArea();
        }
    }
}
