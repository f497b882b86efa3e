// The framework's example build list: 0 the menu, 1 Banner, 2 Interstitial, 3 Rewarded,
// 4 Firebase Analytics, 5 Pooling, 6 Localization; each example with the back button.
using System;
using Garletra.Admob;
using Garletra.Admob.Example;
using Garletra.Example;
using Garletra.Pool.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static class ExampleScenes
{
    /// <summary>
    /// Indexed by build index, so the order must match the Add calls in Register. Scene(i) and
    /// Ads() read names by that index.
    /// </summary>
    private static readonly string[] Names = { "Menu", "Banner", "Interstitial", "Rewarded", "Firebase Analytics", "Pooling", "Localization" };

    public static void Register()
    {
        // The build index of each scene is its position in this list. Clearing first means a
        // second Register starts again at index 0 instead of appending.
        SceneManager.BuildList.Clear();
        SceneManager.BuildList.Add(Menu);
        SceneManager.BuildList.Add(() => Set(Ads().AddComponent<AdmobBanner>(), "m_AdUnitId", Platform("banner-id")));
        SceneManager.BuildList.Add(Interstitial);
        SceneManager.BuildList.Add(Rewarded);
        SceneManager.BuildList.Add(() => Back("Firebase Analytics"));
        SceneManager.BuildList.Add(Pooling);
        SceneManager.BuildList.Add(() => Back("Localization"));
    }

    private static Garletra.Utils.Scene Scene(int index)
    {
        return Set(Set(new Garletra.Utils.Scene(), "m_BuildIndex", index), "m_Name", Names[index]);
    }

    private static void Menu()
    {
        var menu = Make("menu", null, Vector3.zero, typeof(ExampleMainMenuUI)).GetComponent<ExampleMainMenuUI>();
        Set(menu, "m_GUISkin", new GUISkin());
        // Slot 0 is null because index 0 is the menu itself. The loop starts at 1, so field i
        // always links to scene i.
        string[] fields = { null, "m_AdmobBannerScene", "m_AdmobInterstitialScene", "m_AdmobRewardedVideoScene", "m_FirebaseAnalyticsScene", "m_PoolingObjectsScene", "m_LocalizationScene" };
        for (int i = 1; i < fields.Length; i++) Set(menu, fields[i], Scene(i));
    }

    private static GameObject Back(string name)
    {
        return Make(name, null, Vector3.zero, typeof(BackButtonUI));
    }

    // The scene's object with the back button, the ads initialiser and test unit ids.
    private static GameObject Ads()
    {
        // Names the object after the active scene's build index, so Names must follow the build
        // list.
        GameObject go = Back(Names[SceneManager.GetActiveScene().buildIndex]);
        Set(go.AddComponent<AdmobInitializer>(), "m_AppID", Platform("app-id"));
        return go;
    }

    // The interstitial, with one button that shows it.
    private static void Interstitial()
    {
        var ad = Set(Ads().AddComponent<AdmobInterstitial>(), "m_AdUnitId", Platform("interstitial-id"));
        Ui("Show Interstitial", null, 540, 960, 400, 150, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(ad.Show);
    }

    private static void Rewarded()
    {
        GameObject go = Ads();
        var video = Set(go.AddComponent<AdmobRewardedVideo>(), "m_AdUnitId", Platform("rewarded-id"));
        var screen = go.AddComponent<ExampleRewardedVideo>();
        var onRewarded = new RewardedVideoEvent();
        onRewarded.AddListener(screen.HandleAdRewarded);
        Set(video, "m_OnRewarded", onRewarded);
        Set(screen, "m_RewardedVideo", video);
        Set(screen, "m_GUISkin", new GUISkin());
    }

    private static void Pooling()
    {
        GameObject go = Back("Pooling");
        var pool = go.AddComponent<ExamplePoolSystem>();
        foreach (string shape in new[] { "Cube", "Sphere" })
        {
            GameObject prefab = Engine.Prefab(Make(shape, null, Vector3.zero, typeof(ExamplePoolSystemObject)));
            // Each pool warms 3 objects. Rect(-5, 0, 10, 4) spans x from -5 to 5 and y from 0 to
            // 4.
            var settings = Set(Set(new PoolObjects(), "m_Prefab", prefab), "m_WarmQuantity", 3);
            Set(Set(settings, "m_SpawnInterval", 0.5f), "m_SpawnRange", new Rect(-5, 0, 10, 4));
            // The field name is built from the shape, e.g. "m_CubePool", so a new shape needs a
            // field of that name.
            Set(pool, "m_" + shape + "Pool", settings);
        }
    }
}
