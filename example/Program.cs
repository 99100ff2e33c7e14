using System;
using System.IO;
using SYTENEX.Data;
using UnityEngine;

/// <summary>
/// Does what the engine does when the game starts: opens the first scene ("Main") and creates the
/// objects of that scene that start by themselves, then runs the frame loop for a few seconds.
/// Scenes, panels and art are not in the project, so no panel is built; the log shows what ran.
/// Usage: dotnet run --project example -- SAVE_FOLDER [SECONDS]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Example SAVE_FOLDER [SECONDS]");
            return 2;
        }

        Directory.CreateDirectory(args[0]);
        Host.PersistentDataPath = Path.GetFullPath(args[0]);
        Host.Echo = true;
        Host.Scenes.Add("Main");
        Host.Scenes.Add("Gameplay");

        // The Main scene's services: each starts from its own Awake or Start.
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("GameAnalytics").AddComponent<GameAnalytics>();
        var data = DataManager.Instance;
        var sound = SoundManager.Instance;
        var cover = ScreenCover.Instance;

        float seconds = args.Length > 1 ? float.Parse(args[1]) : 3f;
        Host.Run(seconds);

        Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Console.WriteLine("gold: " + data.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GOLD_ID));
        Console.WriteLine("save files: " + string.Join(", ", Array.ConvertAll(
            Directory.GetFiles(Host.PersistentDataPath), Path.GetFileName)));
        return 0;
    }
}
