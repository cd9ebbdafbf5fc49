using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Daltara.MS;
using UnityEngine;
using Xunit;

// The master-server channel, player data and a mini-game's multi-device countdown: copies of a
// NetworkView that share a viewID are one object on several devices.
public class MasterServerTests : GameTest
{
    private readonly List<string> got = new List<string>();

    private static T Copy<T>(int viewID, bool mine) where T : Component
    {
        return SceneObject("MS", go => {
            go.GetComponent<NetworkView>().viewID = viewID;
            go.GetComponent<NetworkView>().isMine = mine;
        }, typeof(NetworkView), typeof(T)).GetComponent<T>();
    }

    // OnReceiveData is static: listen only while sending.
    private void Listen(Action send)
    {
        MasterServerCommunicator.OnReceiveData += got.Add;
        try { send(); }
        finally { MasterServerCommunicator.OnReceiveData -= got.Add; }
    }

    [Fact]
    public void SendDataReachesTheOtherCopy()
    {
        MasterServerCommunicator mine = Copy<MasterServerCommunicator>(1, true);
        Copy<MasterServerCommunicator>(1, false);
        Listen(() => { mine.SendData("hello"); Frames(1); });
        Assert.Equal(new[] { "hello" }, got);

        mine.SendData("lost");
        Frames(1);
        Assert.Contains("[warning] [MS] Data came in, but no one is listening: lost", Log);
    }

    [Fact]
    public void StreamedEntriesComeOutOneByOneAndAreNotResent()
    {
        MasterServerCommunicator mine = Copy<MasterServerCommunicator>(1, true);
        Copy<MasterServerCommunicator>(1, false);
        Listen(() => {
            mine.StreamData("a");
            mine.StreamData("b");
            Frames(1);
            Assert.Equal(new[] { "a", "b" }, got);
            // The same batch in the next interval is sent again.
            mine.StreamData("a");
            mine.StreamData("b");
            Frames(5);
        });
        Assert.Equal(new[] { "a", "b", "a", "b" }, got);
    }

    [Fact]
    public void ClientStreamsOnlyFromItsOwnCopyAndLogsItsDestruction()
    {
        MasterServerCommunicatorClient.Instances.Clear();
        MasterServerCommunicatorClient mine = Copy<MasterServerCommunicatorClient>(2, true);
        MasterServerCommunicatorClient other = Copy<MasterServerCommunicatorClient>(2, false);
        Assert.Equal(new[] { mine, other }, MasterServerCommunicatorClient.Instances);

        other.OnReceiveData += got.Add;
        other.StreamData("theirs");
        mine.StreamData("mine");
        Assert.Empty(other.currentStreamString);
        Frames(1);
        Assert.Equal(new[] { "mine" }, got);
        mine.StreamData("mine");
        Frames(1);
        Assert.Equal(new[] { "mine", "mine" }, got);

        UnityEngine.Object.Destroy(other.gameObject);
        Frames(1);
        Assert.Contains("[warning] [MS] Destroying MasterServerCommunicatorClient", Log);
        Assert.Equal(new[] { mine }, MasterServerCommunicatorClient.Instances);
    }

    [Fact]
    public void MultiDeviceCountdownWaitsForTheRemotePlayersReady()
    {
        PancakeControl game = OpenMiniGame<PancakeControl>(GameIdList.ePancake);
        GameController.Instance.SetCurrentGameMode(GameMode.MultiDevice);
        PlayerController.Instance.ListOfPlayers.Add(new PlayerData { playerId = 7, local = false });
        MasterServerCommunicator remote = Copy<MasterServerCommunicator>(3, false);
        Copy<MasterServerCommunicator>(3, true);

        for (int i = 0; i < 120; i++, Frames(1)) Assert.False(game.CountdownToStart());
        Assert.Equal(3f, game.countdownToStartTimer);

        remote.SendData("ready:7");
        bool started = false;
        for (int i = 0; i < 120 && !started; i++, Frames(1)) started = game.CountdownToStart();
        Assert.True(started);
        Assert.Contains("[Audio] PlayOneShot CountdownGo", Log);
    }

    [Fact]
    public void PlayerDataRoundTripsAndRefusesForeignTypes()
    {
        PlayerData player = new PlayerData { playerId = 4, playerName = "Ann", playerSessionId = Guid.NewGuid() };
        player.currentListOfGamesPlayed.Add(new GamePlayed { gameId = 2, Highscore = 90 });

        PlayerData back = PlayerData.Deserialize(player.Serialize());
        Assert.Equal(4, back.playerId);
        Assert.Equal("Ann", back.playerName);
        Assert.Equal(player.playerSessionId, back.playerSessionId);
        Assert.Equal(90, Assert.Single(back.currentListOfGamesPlayed).Highscore);

        MemoryStream foreign = new MemoryStream();
        new BinaryFormatter().Serialize(foreign, new ArrayList { 1 });
        Assert.Throws<SerializationException>(() => PlayerData.Deserialize(Convert.ToBase64String(foreign.ToArray())));
    }
}
