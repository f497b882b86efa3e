using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one message panel of the scene. Each Show call replaces what was shown; the OK button is
/// wired to Hide and the link button to OpenLink.
/// </summary>
public class Popup : MonoBehaviour
{
    [SerializeField] private GameObject m_Panel;
    [SerializeField] private Text m_Text;
    [SerializeField] private GameObject m_OKButton, m_LinkButton;
    [SerializeField] private SkeletonGraphic[] m_Figures;

    private static Popup instance;

    private System.Action m_OnLink;

    /// <summary>
    /// Needs to sit on an always-active object so the instance is set before any Show call.
    /// </summary>
    private void Awake()
    {
        instance = this;
        m_Panel.SetActive(false);
    }

    /// <summary>
    /// Text only, no button, e.g. while the store works.
    /// </summary>
    public static void ShowBlank(string text)
    {
        instance.Show(text, false, null);
    }

    public static void ShowOK(string text)
    {
        instance.Show(text, true, null);
    }

    /// <summary>
    /// Fills the first figures with the given assets, plays the selected animation once and then
    /// loops idle; figures beyond the assets are hidden.
    /// </summary>
    public static void ShowCharacterUnlocked(SkeletonDataAsset[] skeletons, string name, string selectedAnimation, string idleAnimation)
    {
        instance.Show(name, true, null);
        for (int i = 0; i < skeletons.Length && i < instance.m_Figures.Length; i++)
        {
            SkeletonGraphic figure = instance.m_Figures[i];
            figure.gameObject.SetActive(true);
            figure.skeletonDataAsset = skeletons[i];
            figure.Initialize(true);
            figure.AnimationState.SetAnimation(0, selectedAnimation, false);
            figure.AnimationState.AddAnimation(0, idleAnimation, true, 0);
        }
    }

    public static void ShowCreepyBusterNo(string text, System.Action onLink)
    {
        instance.Show(text, true, onLink);
    }

    /// <summary>
    /// Shows the panel with the text and buttons asked for, and no figures.
    /// </summary>
    private void Show(string text, bool showOK, System.Action onLink)
    {
        m_Text.text = text;
        m_OnLink = onLink;
        m_OKButton.SetActive(showOK);
        m_LinkButton.SetActive(onLink != null);
        foreach (SkeletonGraphic figure in m_Figures)
        {
            figure.gameObject.SetActive(false);
        }
        m_Panel.SetActive(true);
    }

    public void Hide()
    {
        m_Panel.SetActive(false);
    }

    public void OpenLink()
    {
        if (m_OnLink != null)
        {
            m_OnLink();
        }
    }
}
