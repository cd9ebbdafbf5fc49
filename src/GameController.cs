/*
 * A singleton that keeps the game state and the chosen game, loads the scene each state change
 * needs, and handles the EventController's mini-game-finished event. The current game lives in
 * SessionData and is looked up by id in GameDataController's list. When a mini-game ends, the
 * score and high score are recorded, user data is saved and the state returns to eUnknown, which
 * loads the menu. UpdateGameState drives both scene loads and the GUI layout. It calls itself once
 * to pass through the shop when the game was kick-started.
 */
using UnityEngine;

/// <summary>
/// Holds the current game, mode and state, loads the level each state needs and records the result
/// of a finished mini-game.
/// </summary>
public class GameController : MonoBehaviour
{
    private static GameController _instance;

    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("GameController").AddComponent<GameController>();
            }

            return _instance;
        }
    }

    public GameMode currentGameMode;

    [SerializeField]
    private bool tutorialEnabled = false;

    private bool isKickStarted;
    private GameState currentGameState = GameState.eUnknown;

    // MiniGameControl.PauseMiniGame stops time while paused
    public bool GamePaused
    {
        // Only a timeScale of exactly 0 counts as paused; any other scale, slow motion included,
        // does not.
        get { return Time.timeScale == 0; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
            // This replaces any earlier handler, so every mini-game end reaches MiniGameEnded.
            EventController.Instance.OnMiniGameFinished = MiniGameEnded;
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    public void SetCurrentGameMode(GameMode mode)
    {
        currentGameMode = mode;
    }

    public void SetIsKickStarted(bool kickStarted)
    {
        isKickStarted = kickStarted;
    }

    public void SetCurrentGame(int gameId)
    {
        // Find gives null for an id that is not in the list, which clears the current game;
        // GetCurrentGameId then yields -1.
        SessionData.currentGame = GameDataController.Instance.games.Find(game => game.gameId == gameId);
    }

    public int GetCurrentGameId()
    {
        return SessionData.currentGame != null ? SessionData.currentGame.gameId : -1;
    }

    public bool IsTutorialEnabled()
    {
        return tutorialEnabled;
    }

    public bool IsFirstTimePlayingGame()
    {
        int gameId = GetCurrentGameId();
        // With no current game the id -1 is searched for, so the result is true unless a saved
        // record has id -1.
        return !User.ListOfGamesPlayed.Exists(game => game.gameId == gameId);
    }

    public GameState GetCurrentGameState()
    {
        return currentGameState;
    }

    public void UpdateGameState(GameState state)
    {
        UpdateGameState((int)state, false);
    }

    public void UpdateGameState(int state, bool force)
    {
        GameState newState = (GameState)state;
        // Without force, repeating the current state returns before any loading or layout; for
        // example, UpdateGameState(Shop) twice acts only once.
        if (newState == currentGameState && !force)
        {
            return;
        }
        currentGameState = newState;

        // eUnknown always goes to the main menu scene, build index 2. Other states load the
        // current game's level, or no scene at all when no game is set.
        if (newState == GameState.eUnknown)
        {
            LoadLevelUnlessLoaded((int)Scenes.eMainMenu);
        }
        else if (SessionData.currentGame != null)
        {
            LoadLevelUnlessLoaded(SessionData.currentGame.LevelId);
        }

        GUI_Controller.Instance.SetGUILayout(newState, GUI_Controller.TransitionType.None, 0.2f);

        // a game opened directly skips its shop
        if (newState == GameState.Shop && isKickStarted)
        {
            // The shop layout is set first and then replaced by the recursive call, which sets
            // State_GameIngame and its layout.
            UpdateGameState(GameState.State_GameIngame);
        }
    }

    public void MiniGameEnded(float score, float bonusActions)
    {
        // waking the PlayerController makes the local player
        PlayerController playerController = PlayerController.Instance;
        // The score is truncated toward zero; for example, 12.9 is stored as 12.
        SessionData.currentPlayer.currentScore = (int)score;

        int gameId = GetCurrentGameId();
        if (gameId != -1)
        {
            GamePlayed played = User.ListOfGamesPlayed.Find(game => game.gameId == gameId);
            // A game's first finish creates its record with Highscore 0, so a score of 0 or less
            // leaves the high score at 0.
            if (played == null)
            {
                played = new GamePlayed();
                played.gameId = gameId;
                User.ListOfGamesPlayed.Add(played);
            }
            if ((int)score > played.Highscore)
            {
                played.Highscore = (int)score;
            }
        }

        playerController.SaveUserDataToDevice();
        UpdateGameState(GameState.eUnknown);
    }

    private void LoadLevelUnlessLoaded(int level)
    {
        // This compares build indexes, so re-entering a state of the game whose scene is already
        // loaded does not reload it.
        if (Application.loadedLevel != level)
        {
            Application.LoadLevel(level);
        }
    }
}
