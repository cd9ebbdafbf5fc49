/*
 * A lazily made singleton holding the game and shop item lists. The first time it is needed it is
 * instantiated from the _GameDataController prefab in Resources, so its data is whatever that
 * prefab holds. Lookups scan the games list in order.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// The games and shop items, as set in the _GameDataController prefab.
/// </summary>
public class GameDataController : MonoBehaviour
{
    private static GameDataController _instance;

    public static GameDataController Instance
    {
        get
        {
            if (_instance == null)
            {
                // The prefab's Awake runs during Instantiate and sets _instance; the assignment
                // after it stores the same component.
                GameObject go = Instantiate(Resources.Load("_GameDataController", typeof(GameObject))) as GameObject;
                _instance = go.GetComponent<GameDataController>();
            }

            return _instance;
        }
    }

    public List<GameData> games;
    public List<ItemData> items;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public List<ItemData> GetListOfItems()
    {
        return items;
    }

    /// <summary>
    /// This returns the id of the first game that uses the level, or -1 when none does.
    /// </summary>
    public int GetGameIdByLevelId(int levelId)
    {
        foreach (GameData game in games)
        {
            if (game.LevelId == levelId)
            {
                return game.gameId;
            }
        }

        return -1;
    }

    public static void RefreshLangaugeManager()
    {
        // Asks the LanguageManager to change to the language it already has loaded.
        LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
    }
}
