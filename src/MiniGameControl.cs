/*
 * Shared base for mini-game scenes, covering start-up, the countdown, pausing and the hand-off to
 * results. Awake caches the GUI and audio helpers that the later steps use. If no GameController
 * exists when the component is enabled, the mini-game configures the global controllers itself and
 * starts straight away. CountdownToStart returns false until the countdown finishes, so it is
 * polled repeatedly. In multi-device mode it first waits for every player's ready flag. GameEnded
 * shows a game-over message and, two seconds later, GoToResultsScreen raises OnMiniGameFinished
 * with the score.
 */
using System.Collections;

using UnityEngine;

using SmartLocalization;


/// <summary>
/// Guarantees a MiniGameEvents component sits on the same object.
/// </summary>
[RequireComponent(typeof(MiniGameEvents))]
[ScriptOrder(-1)]
public abstract class MiniGameControl : MonoBehaviour {

	[HideInInspector]
	public bool correctTiltAchieved;


	[HideInInspector]
	public MiniGameGUIControl guiCtrl;
	protected MiniGameAudioControl audioCtrl;

	protected bool gameStarted;
	protected bool gamePaused;
	protected bool gameEnded;

	protected bool localIsReady;
	/// <summary>
	/// Set once every player is ready, so the ready scan stops on later calls.
	/// </summary>
	protected bool allAreReady;

	[HideInInspector]
	public float countdownToStartTimer = 3.0f;
	protected bool gameCountdownOver;




	public float bomMaxTime;
	public float bomMaxTime_webOverride;

	private GameController gameController;
	private GameDataController gameDataController;
	private PlayerController playerController;
	private ShopController shopController;
	private GUI_Controller guiController;
	private EventController eventController;
	private GlitchDebug glitchDebug;
	private FFADebugGUI ffaDebug;


	public virtual void Awake(){

		guiCtrl = GetComponent<MiniGameGUIControl>();
		audioCtrl = FindObjectOfType<MiniGameAudioControl>();

	}

	// if the tutorial is enabled
	public static bool ShowTutorial{
		// True when the tutorial is switched on, or on the player's first play of the game.
		get { return GameController.Instance.IsTutorialEnabled() || GameController.Instance.IsFirstTimePlayingGame();	}
	}



	public virtual void CorrectTiltAchieved(){

		correctTiltAchieved = true;
	}

	
	/// <summary>
	/// msg is shown localized when it matches a language key, otherwise as literal text.
	/// </summary>
	public virtual void ShowTiltEnforceMessage( bool on, string msg = ""){

		if( LanguageManager.Instance.HasKey( msg ) ){

			msg = LanguageManager.Instance.GetTextValue( msg );
		}


		GetComponent<MiniGameGUIControl>().SpawnFlashingMessage( on, msg );
	}


	void OnEnable(){

		// No GameController means the scene was opened without the usual start-up flow.
		if( FindObjectOfType<GameController>() == null ){

			KickStartGame();
		}
	}

	public void KickStartGame(){



		GlitchDebug.Log( "\nThis game has not been started from the 0_Main or TitleCard scenes\n", "GUI" );


		gameController = GameController.Instance;
		gameDataController = GameDataController.Instance;
		playerController = PlayerController.Instance;
		shopController = ShopController.Instance;
		guiController = GUI_Controller.Instance;
		eventController = EventController.Instance;

		glitchDebug = GlitchDebug.Instance;
		ffaDebug = FFADebugGUI.Instance;

		int levelId = Application.loadedLevel;
		// Turns the loaded scene index into a game id, so the current game matches the open scene.
		int id = GameDataController.Instance.GetGameIdByLevelId( levelId );

		GlitchDebug.Log("KickStarting game - levelId: " + levelId + ", currentGame: " + id, "GUI" );

		GameController.Instance.SetIsKickStarted( true );
	
		GameController.Instance.SetCurrentGame( id );
		GameController.Instance.SetCurrentGameMode( GameMode.SingleDevice );


		// set up the game controller
		GameController.Instance.UpdateGameState( GameState.Shop );


		StartMiniGame();

	}





	public void GoToResultsScreen( float gameScore, float bonusActions ){
		gameEnded = true;
		gameStarted = false;
		gamePaused = false;
		EventController.Instance.OnMiniGameFinished.Invoke( gameScore, bonusActions );
	}

	public void PauseMiniGame(){

		// This is a toggle, so a second call resumes; timeScale 0 also freezes the
		// deltaTime-driven countdown.
		gamePaused = !gamePaused;

		Time.timeScale = gamePaused ? 0 : 1;


		audioCtrl.GamePaused( gamePaused );
	}

	public void StartMiniGame(){

		gameStarted = true;
		countdownToStartTimer = 3.0f;

		// Restores normal speed in case a pause left timeScale at 0.
		Time.timeScale = 1;

	}







	public bool CountdownToStart(){

		Vector3 messagePos = new Vector3( Screen.width / 2f, Screen.height / 2f );


		// only for multiplayer games
		if( !localIsReady && GameController.Instance.currentGameMode == GameMode.MultiDevice ){

			guiCtrl.SpawnFlashingMessage( true, LanguageManager.Instance.GetTextValue("Ingame.QuickMessage.WaitingForOtherPlayers") );
			localIsReady = true;

			MultiplayerConnector.Instance.SetPlayerReady();
		}

		if( !allAreReady && GameController.Instance.currentGameMode == GameMode.MultiDevice ){

			bool allReady = true;

			// A single false entry in playerIsReady keeps allReady false, and the call returns
			// false.
			for( int i=0; i<PlayerController.Instance.ListOfPlayers.Count; i++ ){

				bool playerReady = MultiplayerConnector.Instance.playerIsReady[i];
				allReady = allReady && playerReady;
			}


			if( !allReady ) return false;


			allAreReady = true;


			guiCtrl.SpawnFlashingMessage( false, LanguageManager.Instance.GetTextValue("Ingame.QuickMessage.WaitingForOtherPlayers") );

		}




		// countdown to start
		int old_secs = (int)(countdownToStartTimer);

		// Counting at double speed makes the nominal 3 seconds last about 1.5 real seconds; each
		// whole-number crossing (3.0→2.97 shows "3..") triggers a message and sound.
		countdownToStartTimer -= Time.deltaTime * 2;

		int new_secs = (int)(countdownToStartTimer);

        if (new_secs != old_secs) {

			guiCtrl.SpawnQuickMessage( (new_secs+1) + "..", messagePos, 0.8f, MiniGameGUIControl.L_FONT_SIZE );
			SystemAudioController.Instance.PlayOneShot( "Countdown"+(new_secs+1));

		} else if( old_secs <= 0 && countdownToStartTimer < 0 ){

			GameDataController.RefreshLangaugeManager();

			guiCtrl.SpawnQuickMessage( LanguageManager.Instance.GetTextValue("Ingame.QuickMessage.GO") + "!", messagePos, 1.0f, MiniGameGUIControl.L_FONT_SIZE );

			gameCountdownOver = true;
			SystemAudioController.Instance.PlayOneShot("CountdownGo");

			audioCtrl.PlayStartGameSound();
		}

		// Stays true after GO, telling the caller play can begin.
		return gameCountdownOver;
	}


	
	protected void GameEnded( int points, int bonusActions ){


		gameEnded = true;

		SystemAudioController.Instance.PlayOneShot("MiniGameEnded");
		audioCtrl.PlayEndGameSound();

		guiCtrl.SpawnFlashingMessage( true, LanguageManager.Instance.GetTextValue("Ingame.FlashingMessage.GameOver") );
		StartCoroutine( GoToResultsAfterWait( points, bonusActions ) );


		guiCtrl.UpdateProgressBar( 0 );
	}

	IEnumerator GoToResultsAfterWait( int points, int bonusActions ){

		// WaitForSeconds uses scaled time, so a pause during this wait also delays the results.
		yield return new WaitForSeconds(2.0f);
		
		GoToResultsScreen( points, bonusActions );
	}

	private void OnApplicationQuit(){


		// Kill all the tweens currently alive before quitting the application.

		foreach ( Holoville.HOTween.IHOTweenComponent t in Holoville.HOTween.HOTween.GetAllTweens() ){

			t.Kill ();
		}
	}

}
