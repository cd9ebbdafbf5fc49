/*
 * Drives the FFADebugGUI debug overlay the way a tester would, through simulated key presses,
 * touches and direct calls to its button methods. It checks the results in the overlay's Canvas
 * and text, in User and the game controllers, and in the Log. Start builds the main scene and runs
 * one frame, while Restart lets a test check what a button saved for the next start. Level changes
 * are read from Application.loadedLevel, and Host.levelBuilder supplies the objects each level
 * holds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The debug overlay, run through its keys, touches and buttons.
public class DebugOverlayTests : GameTest
{
    private static FFADebugGUI Overlay { get { return FFADebugGUI.Instance; } }

    /// <summary>
    /// The overlay counts as shown when its Canvas is enabled.
    /// </summary>
    private static bool Shown { get { return Overlay.GetComponent<Canvas>().enabled; } }

    // The first scene, as the program starts.
    private static void Start()
    {
        Program.BuildMainScene("");
        Frames(1);
    }

    // A new start on the same PlayerPrefs file.
    private static void Restart()
    {
        Host.Reset();
        // Overwriting these first means the values checked after Start must have been loaded
        // again, not left over from the run before.
        User.coinsEarned = -1;
        User.ListOfGamesPlayed = null;
        Start();
    }

    [Fact]
    public void KeysAndCornersOpenTheOverlayWithTheFpsLine()
    {
        Start();
        Frames(1);
        Assert.False(Shown);
        // F toggles the overlay: this press shows it within one 1/64 s frame, and the second press
        // further down hides it.
        Host.KeyDown(KeyCode.F);
        Frames(1, 1f / 64);
        Assert.True(Shown);
        Host.KeyUp(KeyCode.F);
        Frames(4, 1f / 64);
        // Four frames after the key is released, at 64 frames per second, the line ends with 32;
        // only after five more does it show the true 64.
        Assert.Contains("VERSION: 1.0", Get<Text>(Overlay, "fpsText").text);
        Assert.EndsWith("FPS: 32", Get<Text>(Overlay, "fpsText").text);
        Frames(5, 1f / 64);
        Assert.EndsWith("FPS: 64", Get<Text>(Overlay, "fpsText").text);
        Host.KeyDown(KeyCode.F);
        Frames(2);
        Assert.False(Shown);

        Host.KeyDown(KeyCode.O);
        Frames(1);
        Assert.True(Shown);
        Host.KeyUp(KeyCode.O);
        Overlay.EnableGUI(false);

        // One touch near a corner, held for ten quarter-second frames (2.5 s), does not open the
        // overlay.
        Host.touches = new[] { new Touch { position = new Vector2(10, 10) } };
        Frames(10, 0.25f);
        Assert.False(Shown);
        Host.touches = new[] { new Touch { position = new Vector2(10, 10) }, new Touch { position = new Vector2(1070, 1910) } };
        // With two touches held, six frames (1.5 s) are not enough and the seventh (1.75 s) opens
        // it, so the hold needed lies between those two times.
        Frames(6, 0.25f);
        Assert.False(Shown);
        Frames(1, 0.25f);
        Assert.True(Shown);
    }

    [Fact]
    public void UserDataButtonsAreSavedForTheNextStart()
    {
        Start();
        Overlay.AddCoins(50);
        // AddCoins(50) raises coinsEarned at once, and the value survives the restart that
        // follows.
        Assert.Equal(50, User.coinsEarned);
        Restart();
        Assert.Equal(50, User.coinsEarned);

        User.ListOfGamesPlayed.Add(new GamePlayed { gameId = 2, Highscore = 10 });
        User.ListOfGamesPlayed.Add(new GamePlayed { gameId = 4, Highscore = 20 });
        Overlay.MakeHighScores();
        // MakeHighScores sets every played game's high score to 999999.
        Assert.All(User.ListOfGamesPlayed, game => Assert.Equal(999999, game.Highscore));

        Overlay.GetAllItems();
        // GetAllItems marks every item as purchased and active, and the purchase list is expected
        // to hold 12 of them.
        Assert.All(GameDataController.Instance.GetListOfItems(), item => Assert.True(item.itemPurchased && item.itemActive));
        Assert.Equal(12, User.ListOfItemsPurchased.Count);
        // The purchases are saved before ResetAll, so the empty lists after the next restart show
        // that ResetAll also clears what was stored.
        PlayerController.Instance.SaveUserDataToDevice();

        Overlay.ResetAll();
        Restart();
        Assert.Equal(0, User.coinsEarned);
        Assert.Empty(User.ListOfGamesPlayed);
        Assert.Empty(User.ListOfItemsPurchased);
        Assert.DoesNotContain(GameDataController.Instance.GetListOfItems(), item => item.itemPurchased);
    }

    [Fact]
    public void GetSpecificItemBuysThatItemOfTheCurrentGame()
    {
        OpenMiniGame<PancakeControl>(GameIdList.ePancake);
        Overlay.GetSpecificItem(1);
        Restart();
        // After GetSpecificItem(1) in the pancake game and a restart, exactly one item, ID 10, is
        // active and purchased.
        Assert.Equal(new[] { 10 }, User.ListOfItemsActive.Select(item => item.itemId));
        Assert.Equal(new[] { 10 }, GameDataController.Instance.GetListOfItems().Where(item => item.itemPurchased).Select(item => item.itemId));
    }

    [Fact]
    public void DisableAdsStopsTheAdsAndIsKeptAfterARestart()
    {
        Start();
        Overlay.DisableAds();
        Overlay.TestFreewheel();
        Overlay.TestUpsight();
        // With ads disabled, both test calls log that ads are disabled.
        Assert.Contains("[Freewheel] RequestTestAds: ads disabled", Log);
        Assert.Contains("[Upsight] DoPlacement game_menu: ads disabled", Log);
        Host.Quit();
        Restart();
        // After Quit and a restart, both overrideDisable flags must be back on from what was
        // saved.
        Assert.True(FreewheelController.Instance.overrideDisable && UpsightController.Instance.overrideDisable);
    }

    [Fact]
    public void GameButtonsActOnTheCurrentGame()
    {
        PancakeControl pancake = OpenMiniGame<PancakeControl>(GameIdList.ePancake);
        Overlay.PauseTimer();
        // PauseTimer sets the pancake game's bomMaxTime to 100000000.
        Assert.Equal(100000000f, pancake.bomMaxTime);
        Overlay.EnableGlitchDebug();
        Assert.True(GameObject.Find("GlitchDebug(Clone)").transform.GetChild(0).GetComponent<Canvas>().enabled);
        Overlay.PlayMovie();
        Assert.Contains("PlayFullScreenMovie merge.mp4", Log);

        Overlay.EndGame();
        // EndGame loads level 2 and records game 4 with a high score of 0.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(0, User.ListOfGamesPlayed.Single(game => game.gameId == 4).Highscore);

        // Each level now holds a single object named after its number. After ResetSCene and one
        // frame, Level2 being the only object shows that level 2 was reloaded and nothing from
        // before survived.
        Host.levelBuilder = level => new GameObject("Level" + level);
        Overlay.ResetSCene();
        Frames(1);
        Assert.Equal(new[] { "Level2" }, Object.FindObjectsOfType<GameObject>().Select(go => go.name));
    }

    [Fact]
    public void CycleScenesPressesEachGameButtonInTurn()
    {
        string[] buttons = { "Button_Purikura", "Button_Jiujitsu", "Button_Segway", "Button_Bearista", "Button_Pancake", "Button_FoodCourt", "Button_PlayAll" };
        Host.levelBuilder = level => {
            // Buttons are built only when the eMainMenu level loads; any other level is left
            // empty.
            for (int id = 0; level == (int)Scenes.eMainMenu && id < buttons.Length; id++)
            {
                // Copied on each pass so that every listener captures its own index; capturing id
                // itself would leave every listener with its final value, 7.
                int game = id;
                new GameObject(buttons[id]).AddComponent<Button>().onClick.AddListener(() => {
                    GameController.Instance.SetCurrentGame(game);
                    GameController.Instance.UpdateGameState(GameState.Shop);
                });
            }
        };
        Application.LoadLevel(2);
        Overlay.CycleScenes();
        var levels = new List<int>();
        // Each round runs one frame, records the loaded level, then waits 3.25 s in quarter-second
        // frames; over four rounds the levels are expected to be 3, 2, 4, 2.
        for (int i = 0; i < 4; i++)
        {
            Frames(1);
            levels.Add(Application.loadedLevel);
            Frames(13, 0.25f);
        }
        Assert.Equal(new[] { 3, 2, 4, 2 }, levels);
    }
}
