using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

// Start-up through AppInitializer, as the example builds the first scene.
public class StartupTests : GameTest
{
    private static string Shipped([CallerFilePath] string test = "")
    {
        return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(test)), "src", "settings.json");
    }

    private static string SettingsFile(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    // Frames until the settings download has completed, with a bound, then frames for their parsing.
    private void RunUntilDownloaded()
    {
        for (int i = 0; i < 200 && !Log.Contains("Settings.json download completed"); i++)
        {
            Host.Frame();
            Thread.Sleep(5);
        }
        Frames(30);
    }

    [Fact]
    public void StartUpReadsTheSettingsAndKeepsThemAfterARestart()
    {
        Program.BuildMainScene(Shipped());
        RunUntilDownloaded();

        Assert.True(AppInitializer.HasLoadedJSON);
        Assert.Equal("127.0.0.1", AppInitializer.MasterServerIP);
        Assert.Contains("Settings.json download completed", Log);
        Assert.Contains("MasterServer set to: 127.0.0.1:" + AppInitializer.MasterServerPort, Log);
        Assert.Contains("Facilitator set to: 127.0.0.1:" + AppInitializer.FacilitatorPort, Log);
        Assert.Single(Object.FindObjectsOfType<GameController>());
        Assert.Single(Object.FindObjectsOfType<FFADebugGUI>());

        // A second first scene: its AppInitializer goes, the singletons stay one each.
        Program.BuildMainScene(Shipped());
        Frames(2);
        Assert.Single(Object.FindObjectsOfType<AppInitializer>());
        Assert.Single(Object.FindObjectsOfType<EventController>());

        Application.LoadLevel(2);
        Assert.Contains("StopActivityIndicator", Log);

        Host.Reset();
        Assert.Equal("127.0.0.1", PlayerPrefs.GetString("FacilitatorIP"));
        Assert.Equal(AppInitializer.MasterServerPort, PlayerPrefs.GetInt("MasterServerPort"));
    }

    [Fact]
    public void TextThatIsNotAJsonObjectChangesNothing()
    {
        Program.BuildMainScene(SettingsFile("[1, 2, 3]"));
        RunUntilDownloaded();

        Assert.Contains("Settings.json download completed", Log);
        Assert.False(AppInitializer.HasLoadedJSON);
        Assert.False(PlayerPrefs.HasKey("MasterServerIP"));
    }

    [Fact]
    public void UseDaltaraFetchesUrlGn()
    {
        AppInitializer init = Program.BuildMainScene(SettingsFile("not json"));
        init.use_daltara = true;
        init.url_gn = SettingsFile("{\"fontVersion\": 7, \"environment\": \"dev\", \"dev\": {\"MasterServerIP\": \"127.0.0.1\", " +
            "\"MasterServerPort\": 9001, \"FacilitatorIP\": \"127.0.0.1\", \"FacilitatorPort\": 9002}}");
        RunUntilDownloaded();

        Assert.Equal(7, AppInitializer.fontVersion);
        Assert.Equal(9002, PlayerPrefs.GetInt("FacilitatorPort"));
        Assert.Null(AppInitializer.LocalizationURL);
    }
}
