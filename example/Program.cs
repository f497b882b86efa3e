// The start: plays Unity's part. It registers the build list (the game's scenes, or with the
// argument "examples" the framework's example scenes), loads scene 0 and runs frames from the
// commands typed on standard input (see Commands). The save lives in playerprefs.txt in the
// working directory.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerPrefs.FilePath = "playerprefs.txt";
        if (args.Length > 0 && args[0] == "examples") ExampleScenes.Register();
        else GameScenes.Register();
        SceneManager.LoadScene(0);
        Commands.Run(Console.In);
    }
}
