using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The event hub, the time meter, tilt, a mini-game's life and its messages,
// run in the Pancake level opened directly.
public class MiniGameTests : GameTest
{
    private static List<string> Texts()
    {
        Transform canvas = GameObject.Find("GUICanvas").transform;
        return Enumerable.Range(0, canvas.childCount).Select(i => canvas.GetChild(i).GetComponent<TextMeshProUGUI>().text).ToList();
    }

    private static PancakeControl OpenPancake() { return OpenMiniGame<PancakeControl>(GameIdList.ePancake); }

    [Fact]
    public void OpenedDirectlyTheLevelKickStartsAndCountsDown()
    {
        PancakeControl game = OpenPancake();

        Assert.Equal(4, GameController.Instance.GetCurrentGameId());
        Assert.Equal(GameMode.SingleDevice, GameController.Instance.currentGameMode);
        Assert.Equal(GameState.State_GameIngame, GameController.Instance.GetCurrentGameState());

        var seen = new List<string>();
        bool over = false;
        for (int i = 0; i < 200 && !over; i++)
        {
            Frames(1);
            over = game.CountdownToStart();
            seen.AddRange(Texts());
        }
        Assert.True(over);
        Assert.Equal(new[] { "3..", "2..", "1..", "GO!" }, seen.Except(new[] { "Hold the device flat" }));
        Assert.Equal(new[] { "Countdown3", "Countdown2", "Countdown1", "CountdownGo" },
            Log.Split('\n').Where(l => l.Contains("PlayOneShot Countdown")).Select(l => l.Trim().Split(' ').Last()));
    }

    [Fact]
    public void TheEndShowsGameOverAndTwoSecondsLaterRecordsTheHighscore()
    {
        PancakeControl game = OpenPancake();
        Frames(1);
        Assert.True(MiniGameControl.ShowTutorial);

        Call(game, "GameEnded", 120, 3);
        Frames(1);
        Assert.Contains("Game Over", Texts());
        Assert.Contains("[Audio] PlayOneShot MiniGameEnded", Log);
        Frames(110);
        Assert.Empty(User.ListOfGamesPlayed);
        Frames(15);

        GamePlayed played = Assert.Single(User.ListOfGamesPlayed);
        Assert.Equal((4, 120), (played.gameId, played.Highscore));
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(GameState.eUnknown, GameController.Instance.GetCurrentGameState());
        Assert.False(MiniGameControl.ShowTutorial);

        // A lower score is the player's, the highscore stays.
        GameController.Instance.MiniGameEnded(80, 0);
        Assert.Equal(80, SessionData.currentPlayer.currentScore);
        Assert.Equal(120, played.Highscore);
        Host.Reset();
        Assert.Equal("4:120", PlayerPrefs.GetString("gamesPlayed"));
    }

    [Fact]
    public void PauseStopsTimeFreezesTheMeterAndFadesTheSound()
    {
        PancakeControl game = OpenPancake();
        Frames(2);
        AudioSource engine = Object.FindObjectOfType<MiniGameAudioControl>().Play("Engine", true);
        BearOMeter meter = Object.FindObjectOfType<BearOMeter>();
        Assert.Equal((1f, 1f), (meter.goalFillAmount, meter.fill.fillAmount));

        game.guiCtrl.UpdateProgressBar(0.4f);
        game.PauseMiniGame();
        float removed = meter.timeRemoved.fillAmount;
        Frames(30);
        Assert.True(GameController.Instance.GamePaused);
        Assert.Equal(removed, meter.timeRemoved.fillAmount);
        Assert.Equal(0, engine.volume);

        game.PauseMiniGame();
        Frames(30);
        Assert.False(GameController.Instance.GamePaused);
        Assert.True(meter.timeRemoved.fillAmount < removed);
        Assert.Equal(1, engine.volume);
    }

    [Fact]
    public void TheMeterFollowsTheProgressBarAndTheScoreReachesTheGUIOnlyInGame()
    {
        PancakeControl game = OpenPancake();
        BearOMeter meter = Object.FindObjectOfType<BearOMeter>();
        Frames(1);

        game.guiCtrl.UpdateProgressBar(0.4f);
        Assert.Equal(0.4f, meter.goalFillAmount);
        Frames(120);
        Assert.Equal(0.253f, meter.fill.fillAmount, 3);
        Assert.InRange(meter.transform.rotation.eulerAngles.z, 177.9f, 182.1f);

        // Above: the gained segment, white, turning the goal's colour.
        game.guiCtrl.UpdateProgressBar(0.9f);
        Assert.Equal(0.854f, meter.timeAdded.fillAmount, 3);
        Assert.Equal(Color.white, meter.timeAdded.color);
        Frames(61);
        Assert.Equal(meter.fillColor1, meter.timeAdded.color);
        Frames(60);
        Assert.Equal(0.854f, meter.fill.fillAmount, 2);

        // Below: the fill drops at once, the lost segment eases down.
        game.guiCtrl.UpdateProgressBar(0.2f);
        Assert.Equal(0.089f, meter.fill.fillAmount, 3);
        Assert.True(meter.timeRemoved.fillAmount > 0.8f);

        game.guiCtrl.UpdateScore(120);
        Assert.Equal(120f, Get<float>(GUI_Controller.Instance, "currentScore"));
        Set(GameController.Instance, "currentGameState", GameState.Shop);
        game.guiCtrl.UpdateScore(50);
        game.guiCtrl.UpdateProgressBar(0.9f);
        Assert.Equal(120f, Get<float>(GUI_Controller.Instance, "currentScore"));
        Assert.Equal(0.2f, meter.goalFillAmount);
    }

    [Fact]
    public void TheTiltMessageStaysUntilTheDeviceIsTiltedIntoRange()
    {
        PancakeControl game = OpenPancake();
        Host.acceleration = new Vector3(0, 0.5f, 0);
        Frames(30);
        Assert.False(game.correctTiltAchieved);
        Assert.Equal(new[] { "Hold the device flat" }, Texts());

        Host.acceleration = new Vector3(0, -0.2f, 0);
        Frames(30);
        Assert.True(game.correctTiltAchieved);
        Assert.Empty(Texts());
    }

    [Fact]
    public void WithoutAccelerometerTheTiltIsAcceptedAtOnceAndAKeyIsTranslated()
    {
        Host.supportsAccelerometer = false;
        PancakeControl game = OpenPancake();
        Host.acceleration = new Vector3(0, 0.9f, 0);
        Frames(1);
        Assert.True(game.correctTiltAchieved);
        Frames(30);
        Assert.Empty(Texts());

        game.ShowTiltEnforceMessage(true, "Ingame.FlashingMessage.GameOver");
        Assert.Equal(new[] { "Game Over" }, Texts());
    }

    [Fact]
    public void MessagesAppearOnTheCanvasAnimateAndAreDestroyed()
    {
        PancakeControl game = OpenPancake();
        Frames(30);
        game.guiCtrl.SpawnFlashingMessage(true, "Flash");
        game.guiCtrl.SpawnBonusMessage(new BonusText { bonusString = "Bonus" });
        game.guiCtrl.SpawnQuickMessage("Quick", new Vector3(10, 20));
        Transform canvas = GameObject.Find("GUICanvas").transform;
        Transform flash = canvas.GetChild(0), bonus = canvas.GetChild(1), quick = canvas.GetChild(2);

        Assert.Equal(new[] { "Flash", "Bonus", "Quick" }, Texts());
        Assert.Equal(500, flash.localPosition.y);
        Assert.Equal(0, bonus.localScale.x);
        Frames(30);
        Assert.Equal(0, flash.localPosition.y, 1);
        Assert.True(bonus.localScale.x > 0.4f);
        Assert.True(quick == null);
        Assert.Contains("[Audio] PlayOneShot Bonus", Log);
        Frames(60);
        Assert.True(bonus == null);

        // A new flashing message replaces the shown one; hiding shrinks it away.
        game.guiCtrl.SpawnFlashingMessage(true, "Flash 2");
        Frames(1);
        Assert.True(flash == null);
        game.guiCtrl.SpawnFlashingMessage(false);
        Frames(20);
        Assert.Empty(Texts());
    }

    [Fact]
    public void BonusMessagesSwingOnlyAFewDegreesEitherSideOfUpright()
    {
        PancakeControl game = OpenPancake();
        Frames(1);
        for (int i = 0; i < 10; i++) game.guiCtrl.SpawnBonusMessage(new BonusText { bonusString = "Bonus" });
        Transform canvas = GameObject.Find("GUICanvas").transform;
        float largest = 0;
        for (int frame = 0; frame < 60; frame++)
        {
            Frames(1);
            for (int i = 0; i < canvas.childCount; i++)
            {
                float z = canvas.GetChild(i).localRotation.eulerAngles.z;
                largest = System.Math.Max(largest, System.Math.Min(z, 360 - z));
            }
        }
        Assert.InRange(largest, 1, 20);
    }

    [Fact]
    public void TheEventHubIsMadeFromItsPrefabOnceAndKept()
    {
        EventController events = EventController.Instance;
        Assert.Equal("_EventController(Clone)", events.name);

        Object.Instantiate(Resources.Load("_EventController"));
        Application.LoadLevel(2);
        Frames(1);
        Assert.Same(events, Assert.Single(Object.FindObjectsOfType<EventController>()));
        Assert.Same(events, EventController.Instance);
    }
}
