/*
 * A singleton that subscribes to MasterServerCommunicator.OnReceiveData on its first Awake. The
 * ready flags are matched to PlayerController's player list by index. Both SetPlayerReady and
 * ReceiveData go through playerIsReady so that the flags are resized first. Incoming text must
 * carry the ready prefix followed by an integer id.
 */
using UnityEngine;
using System.Collections.Generic;
using Daltara.MS;

/// <summary>
/// Tells the other devices that the local player is ready, with the message "ready:playerId", and
/// keeps which players are ready.
/// </summary>
public class MultiplayerConnector : MonoBehaviour
{
    private const string ReadyMessage = "ready:";

    private static MultiplayerConnector _instance;

    public static MultiplayerConnector Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("MultiplayerConnector").AddComponent<MultiplayerConnector>();
            }

            return _instance;
        }
    }

    private List<bool> _playerIsReady = new List<bool>();

    // One flag a player of PlayerController.ListOfPlayers, following that list as it changes.
    public List<bool> playerIsReady
    {
        get
        {
            int count = PlayerController.Instance.ListOfPlayers.Count;
            // For example, 3 players and 1 flag adds two false flags, while 1 player and 3 flags
            // drops the last two. If the player list is reordered, each flag stays with its
            // position, not with its player.
            while (_playerIsReady.Count < count)
            {
                _playerIsReady.Add(false);
            }
            if (_playerIsReady.Count > count)
            {
                _playerIsReady.RemoveRange(count, _playerIsReady.Count - count);
            }
            return _playerIsReady;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
            MasterServerCommunicator.OnReceiveData += ReceiveData;
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // A duplicate destroyed in Awake also runs this; removing a handler that was never added
        // leaves the event unchanged.
        MasterServerCommunicator.OnReceiveData -= ReceiveData;
    }

    public void SetPlayerReady()
    {
        List<PlayerData> players = PlayerController.Instance.ListOfPlayers;
        List<bool> ready = playerIsReady;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i].local)
            {
                ready[i] = true;
                // Without a communicator the flag is still set locally, but nothing is sent.
                if (MasterServerCommunicator.Instance != null)
                {
                    MasterServerCommunicator.Instance.SendData(ReadyMessage + players[i].playerId);
                }
            }
        }
    }

    private void ReceiveData(string data)
    {
        int playerId;
        // For example, "ready:7" gives 7, while "ready:x" or any text without the prefix is
        // ignored.
        if (!data.StartsWith(ReadyMessage) || !int.TryParse(data.Substring(ReadyMessage.Length), out playerId))
        {
            return;
        }

        List<PlayerData> players = PlayerController.Instance.ListOfPlayers;
        List<bool> ready = playerIsReady;
        for (int i = 0; i < players.Count; i++)
        {
            // Every player with that id is marked; an unknown id changes nothing.
            if (players[i].playerId == playerId)
            {
                ready[i] = true;
            }
        }
    }
}
