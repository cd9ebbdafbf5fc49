/*
 * A singleton that, on its first Awake, loads the saved user data from PlayerPrefs into User and
 * marks each GameDataController item as purchased or active. It then starts the session with one
 * player, id 0, who is also the current player. SaveUserDataToDevice writes the same keys in the
 * formats that LoadUserDataFromDevice parses, so the two must change together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Keeps the user's data on the device and the players of the session. Games played are saved as
/// "gameId:highscore;..." and items as "itemId;...".
/// </summary>
public class PlayerController : MonoBehaviour
{
    private static PlayerController _instance;

    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("PlayerController").AddComponent<PlayerController>();
            }

            return _instance;
        }
    }

    public List<PlayerData> ListOfPlayers
    {
        get { return SessionData.ListOfPlayers; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);

            // Loading creates the GameDataController instance, from its prefab if needed, before
            // the session list is set up.
            LoadUserDataFromDevice();

            SessionData.currentPlayer = new PlayerData();
            SessionData.currentPlayer.playerId = 0;
            // This replaces any earlier session list, so afterwards the only player is the current
            // one.
            SessionData.ListOfPlayers = new List<PlayerData>();
            SessionData.ListOfPlayers.Add(SessionData.currentPlayer);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public void SaveUserDataToDevice()
    {
        PlayerPrefs.SetInt("coinsEarned", User.coinsEarned);
        PlayerPrefs.SetInt("tournamentHighscore", User.tournamentHighscore);
        // For example, game 3 with score 120 and game 5 with score 40 are saved as "3:120;5:40";
        // an empty list saves an empty string.
        PlayerPrefs.SetString("gamesPlayed", string.Join(";", User.ListOfGamesPlayed.Select(game => game.gameId + ":" + game.Highscore)));
        PlayerPrefs.SetString("itemsPurchased", string.Join(";", User.ListOfItemsPurchased.Select(item => item.itemId)));
        PlayerPrefs.SetString("itemsActive", string.Join(";", User.ListOfItemsActive.Select(item => item.itemId)));
        PlayerPrefs.Save();
    }

    private void LoadUserDataFromDevice()
    {
        // Missing keys read as 0 or an empty string, so a first run starts with no coins, scores
        // or items.
        User.coinsEarned = PlayerPrefs.GetInt("coinsEarned");
        User.tournamentHighscore = PlayerPrefs.GetInt("tournamentHighscore");

        User.ListOfGamesPlayed = new List<GamePlayed>();
        foreach (string entry in SplitPref("gamesPlayed"))
        {
            // Each entry must be id:score with integer parts; otherwise int.Parse throws and the
            // load stops.
            string[] parts = entry.Split(':');
            GamePlayed game = new GamePlayed();
            game.gameId = int.Parse(parts[0]);
            game.Highscore = int.Parse(parts[1]);
            User.ListOfGamesPlayed.Add(game);
        }

        User.ListOfItemsPurchased = SplitPref("itemsPurchased").Select(id => new ItemPurchased(int.Parse(id))).ToList();
        User.ListOfItemsActive = SplitPref("itemsActive").Select(id => new ItemPurchased(int.Parse(id))).ToList();

        foreach (ItemData item in GameDataController.Instance.GetListOfItems())
        {
            // An item id that is saved but absent from the game data stays in User and sets no
            // flag.
            item.itemPurchased = User.ListOfItemsPurchased.Exists(purchased => purchased.itemId == item.itemId);
            item.itemActive = User.ListOfItemsActive.Exists(active => active.itemId == item.itemId);
        }
    }

    private static string[] SplitPref(string key)
    {
        // RemoveEmptyEntries makes an empty string give no entries and skips doubled separators.
        return PlayerPrefs.GetString(key).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
