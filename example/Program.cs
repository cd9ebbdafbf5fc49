// The host's part for the first scene (0_Main): the engine would build this scene and run its
// frames; here the stand-in's Host does. Usage: dotnet run --project example -- [settings address]
using System.Threading;
using UnityEngine;

public static class Program
{
    // What the first scene holds: a GameObject with AppInitializer, url_cn the settings address.
    public static AppInitializer BuildMainScene(string settingsUrl)
    {
        GameObject go = new GameObject("AppInitializer");
        go.SetActive(false);
        AppInitializer initializer = go.AddComponent<AppInitializer>();
        initializer.url_cn = settingsUrl;
        go.SetActive(true);
        return initializer;
    }

    public static void Main(string[] args)
    {
        BuildMainScene(args.Length > 0 ? args[0] : "src/settings.json");
        for (int frame = 0; frame < 200 && !AppInitializer.HasLoadedJSON; frame++)
        {
            Host.Frame();
            Thread.Sleep(10);
        }
        Host.Quit();
    }
}
