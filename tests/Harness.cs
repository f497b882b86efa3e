// Starts the game or the framework's examples as example/ does, on a fresh engine and save, and
// captures what they print. Tests run one at a time (the game keeps its state in statics).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public static class Harness
{
    private static StringWriter s_Output;

    public static string Printed { get { return s_Output.ToString(); } }

    // The game's build list on a fresh engine; loads the scene and runs its first frames. The
    // tutorial is marked done unless asked for.
    public static void StartGame(int scene = 2, bool tutorial = false)
    {
        Reset();
        GameScenes.Register();
        if (!tutorial) Garletra.Utils.PlayerPrefsExtended.SetBool("tutorial", false);
        SceneManager.LoadScene(scene);
        Engine.Run(0.1f);
    }

    public static void StartExamples(int scene = 0)
    {
        Reset();
        ExampleScenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Run(0.1f);
    }

    private static void Reset()
    {
        Engine.Reset();
        s_Output = new StringWriter();
        Console.SetOut(s_Output);
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "tests-playerprefs.txt");
        File.Delete(PlayerPrefs.FilePath);
        UnityEngine.Random.InitState(1);
        UnityPurchasing.AnswersPaid = false;
        UnityPurchasing.Owned.Clear();
        MobileAds.NextLoadError = null;
        SetStatic(typeof(GameController), "isGameStarting", false);
        SetStatic(typeof(GameController), "gamesPlayedSession", 0);
        SetStatic(typeof(ShopController), "isOpened", false);
        SetStatic(typeof(Garletra.Admob.AdmobInitializer), "m_IsInitialized", false);
        typeof(Facebook.Unity.FB).GetProperty("IsInitialized").SetValue(null, false);
    }

    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    // Runs typed input commands as the start does.
    public static void Run(params string[] commands)
    {
        foreach (string command in commands) Commands.Execute(command);
    }

    // The active object of that name in the scene.
    public static GameObject Find(string name)
    {
        return Engine.SceneOrder().LastOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    // What the screen shows now.
    public static string Screen()
    {
        int start = Printed.Length;
        Engine.PrintScreen();
        return Printed.Substring(start);
    }
}
