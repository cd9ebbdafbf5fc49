/*
 * A persistent singleton debug panel on a Canvas that starts hidden and opens with the F key, with
 * a 1.5 s hold of two opposite screen corners, or while O is held. Its public methods change User
 * data, items, achievements, ads and scenes, and most then redraw through UpdateGUI. Only some of
 * them save to the device. Update also reports an FPS average while the panel is shown. After
 * CycleScenes is called, Update steps through the mini games every 3 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FFADebugGUI : MonoBehaviour {
	private const float touchTimeNeeded = 1.5f;
	private const float maxDistAllowed = 100.0f;

	//make sure gui gets loaded at start of game
	private static FFADebugGUI _instance;
	/// <summary>
	/// All showing and hiding of the debug GUI goes through this Canvas, which Awake fetches and
	/// disables.
	/// </summary>
	private Canvas canvas;

	[SerializeField] private Text fpsText;

	/// <summary>
	/// Seconds for which both corners have been held together; set back to zero on release or after
	/// the GUI opens.
	/// </summary>
	private float currTouchTimer = 0.0f;

	/// <summary>
	/// When true, Update returns at once, so the key toggle, touch unlock, FPS readout and scene
	/// cycling all stop.
	/// </summary>
	public bool disableOverride;

	//cycle scenes
	private bool cycleScenes;
	/// <summary>
	/// Seconds since the last cycle step; DoCycle runs once this passes 3 while cycling is on.
	/// </summary>
	private float cycleTimer;
	/// <summary>
	/// Selects which mini-game button DoCycle presses next from the main menu; it is incremented
	/// after each press.
	/// </summary>
	private int lastGameID;


	/// <summary>
	/// Loads and instantiates the "_FFADebugGUI" prefab from Resources on first access and keeps it
	/// across scene loads. If a "disableads" key exists in PlayerPrefs, DisableAds is applied
	/// again, so that setting survives restarts.
	/// </summary>
	public static FFADebugGUI Instance {
		get {
			if (_instance == null) {
				GameObject ffaObj = (GameObject)GameObject.Instantiate(Resources.Load("_FFADebugGUI"));
				_instance = ffaObj.GetComponent<FFADebugGUI>();
				DontDestroyOnLoad(_instance.gameObject);

				if(PlayerPrefs.HasKey("disableads")) {
					_instance.DisableAds();
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// Lets callers test for the panel without the lazy creation in Instance.
	/// </summary>
	public static bool IsInstantiated() {
		if(_instance != null) {
			return true;
		} else {
			return false;
		}
	}


	/// <summary>
	/// The first instance claims _instance and persists, and any later copy destroys its own
	/// GameObject. Destroy is deferred, so the duplicate still fetches and hides its canvas first.
	/// </summary>
	private void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this);
		} else {
			if (this != _instance) {
				Destroy (this.gameObject);
			}
		}

		canvas = GetComponent<Canvas> ();
		canvas.enabled = false;
	}

	// bring up GUI on 'F'
	private void Update () {
		if (disableOverride) {
			return;
		}

		if (Input.GetKeyDown(KeyCode.F)) {
			canvas.enabled = !canvas.enabled;
		}

		cycleTimer += Time.deltaTime;

		// CycleScenes sets cycleTimer to 1000, so the first step runs on the next frame. DoCycle
		// resets the timer, so later steps come 3 s apart.
		if (cycleScenes && cycleTimer > 3.0f) {
			DoCycle();
		}

		// While hidden, the unlock gestures are polled. While shown, the FPS readout is refreshed,
		// so FPS samples are taken only on visible frames.
		if (!canvas.enabled) {
			SecretEnabling();
		} else {
			UpdateFPS();
		}
	}

	private void SecretEnabling(){
		List<GlitchTouch> touches = InputHelper.GetTouches();

		bool bottomLeftTouch = false;
		bool topRightTouch = false;

		for(int i = 0; i < touches.Count; i++){
			GlitchTouch currTouch = touches[i];

			// Screen sizes are ints, so these bounds use integer division. On a 1000x600 screen
			// the bottom-left zone is x<200, y<120 and the top-right zone is x>800, y>480. The two
			// flags may come from different touches.
			if (currTouch.position.x < Screen.width * 1/5 && currTouch.position.y < Screen.height * 1/5) {
				bottomLeftTouch = true;
			}

			if (currTouch.position.x > Screen.width * 4/5 && currTouch.position.y > Screen.height * 4/5) {
				topRightTouch = true;
			}
		}

		// Both corners must be held at once for 1.5 s; letting go starts the hold again.
		if (topRightTouch && bottomLeftTouch) {
			currTouchTimer += Time.deltaTime;
			// The return skips the O-key check on the frame the gesture succeeds; the reset means
			// a later reopening needs a fresh hold.
			if (currTouchTimer > touchTimeNeeded) {
				EnableGUI(true);
				currTouchTimer = 0.0f;
				return;
			}
		} else {
			currTouchTimer = 0.0f;
		}

		// Holding O opens the GUI without any touch gesture.
		if(Input.GetKey(KeyCode.O)){
			EnableGUI(true);
		}
	}

	/// <summary>
	/// The last ten per-frame FPS samples, oldest first; all slots start at zero.
	/// </summary>
	private float[] lastFPSVals = new float[10];
	/// <summary>
	/// Shifts the samples one slot toward the front, adds 1/deltaTime at the end and shows the
	/// truncated mean of all ten. Because the buffer starts at zero, the first frame at 60 fps
	/// shows 6, and 60 appears only after ten shown frames.
	/// </summary>
	private void UpdateFPS() {
		float fps = 0.0f;

		float[] tempFPS = new float[lastFPSVals.Length];
		for (int i = 0; i < lastFPSVals.Length-1; i++) {
			tempFPS[i] = lastFPSVals [i+1];
		}
		tempFPS[lastFPSVals.Length-1] = 1.0f/Time.deltaTime;

		lastFPSVals = (float[])tempFPS.Clone ();

		for (int i = 0; i < lastFPSVals.Length; i++) {
			fps += lastFPSVals[i];
		}
		fps /= lastFPSVals.Length;

		fpsText.text = "VERSION: " + Application.version + " UNITY: " + Application.unityVersion + "\n" + "  FPS: " + (int)fps;
	}

	/// <summary>
	/// Nothing checks the sign, so a negative value lowers the total. The change is redrawn and
	/// then saved through PlayerController.
	/// </summary>
	public void AddCoins(int coins) {
		Debug.Log ("ADDING COINS: " + coins);
		User.coinsEarned += coins;
		UpdateGUI ();
		PlayerController.Instance.SaveUserDataToDevice ();
	}

	/// <summary>
	/// Replaces the list with a new empty one. Nothing is saved here.
	/// </summary>
	public void ResetGames() {
		User.ListOfGamesPlayed = new List<GamePlayed>();
		UpdateGUI ();
	}

	public void ResetCoins() {
		User.coinsEarned = 0;
		UpdateGUI ();
	}

	public void ResetHighscores() {
		User.tournamentHighscore = 0;
		foreach (GamePlayed game in User.ListOfGamesPlayed) {
			game.Highscore = 0;
		}
		UpdateGUI ();
	}

	public void ResetItems() {
		User.ListOfItemsPurchased.Clear ();
		User.ListOfItemsActive.Clear ();

		foreach (ItemData itemData in GameDataController.Instance.GetListOfItems ()) {
			itemData.itemPurchased = false;
		}

		UpdateGUI ();
		PlayerController.Instance.SaveUserDataToDevice ();
	}

	/// <summary>
	/// ResetItems is the only step here that calls SaveUserDataToDevice, and it runs last.
	/// </summary>
	public void ResetAll() {
		ResetGames();
		ResetCoins ();
		ResetHighscores ();
		ResetItems ();
	}

	/// <summary>
	/// Only games already in ListOfGamesPlayed are changed; tournamentHighscore is left as it is.
	/// </summary>
	public void MakeHighScores() {
		foreach (GamePlayed game in User.ListOfGamesPlayed) {
			game.Highscore = 999999;
		}
		UpdateGUI ();
	}

	/// <summary>
	/// Reapplies the layout for the current game state with no transition, so changed values show.
	/// It does nothing if either controller instance is null.
	/// </summary>
	private void UpdateGUI() {
		if(GameController.Instance != null && GUI_Controller.Instance != null) {
			GUI_Controller.Instance.SetGUILayout(GameController.Instance.GetCurrentGameState(), GUI_Controller.TransitionType.None, 0.2f);
		}
	}

	public void EnableGUI(bool on) {
		canvas.enabled = on;
	}

	public void ResetAchievements() {
		AchievementsManager.ResetAchievements ();
	}

	/// <summary>
	/// Reports the same twelve achievement ids with 0.5f; GetAchievements100 sends them with 100f.
	/// </summary>
	public void GetAchievements50() {
		AchievementsManager.ReportAchievement ("freefurall.pancakes.flip", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.pancakes.greatcatch", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.bearista.serve", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.bearista.spill", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.foodcourt.cheese", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.foodcourt.survive", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.jiujitsu.moves15", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.jiujitsu.moves50", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.purikura.photo", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.purikura.photos10", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.segway.drive", 0.5f, true);
		AchievementsManager.ReportAchievement ("freefurall.segway.offroad", 0.5f, true);
	}

	public void GetAchievements100() {
		AchievementsManager.ReportAchievement ("freefurall.pancakes.flip", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.pancakes.greatcatch", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.bearista.serve", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.bearista.spill", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.foodcourt.cheese", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.foodcourt.survive", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.jiujitsu.moves15", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.jiujitsu.moves50", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.purikura.photo", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.purikura.photos10", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.segway.drive", 100f, true);
		AchievementsManager.ReportAchievement ("freefurall.segway.offroad", 100f, true);
	}

	/// <summary>
	/// ListOfItemsActive is not cleared first, so each call adds another entry per item to it.
	/// Nothing is saved or redrawn.
	/// </summary>
	public void GetAllItems() {
		User.ListOfItemsPurchased.Clear ();
		
		foreach (ItemData itemData in GameDataController.Instance.GetListOfItems ()) {
			itemData.itemPurchased = true;
			itemData.itemActive = true;
			User.ListOfItemsPurchased.Add (new ItemPurchased (itemData.itemId));
			User.ListOfItemsActive.Add (new ItemPurchased (itemData.itemId));
		}
	}

	/// <summary>
	/// id counts only items whose itemGameId matches the current game, in GetListOfItems order; id
	/// 2 picks the third such item. An id out of range marks nothing but still saves.
	/// </summary>
	public void GetSpecificItem(int id) {
		int idInGame = 0;

		foreach (ItemData itemData in GameDataController.Instance.GetListOfItems ()) {
			if(itemData.itemGameId == GameController.Instance.GetCurrentGameId()) {
				if(idInGame == id) {
					itemData.itemPurchased = true;
					itemData.itemActive = true;
					User.ListOfItemsPurchased.Add (new ItemPurchased (itemData.itemId));
					User.ListOfItemsActive.Add (new ItemPurchased (itemData.itemId));
					Debug.Log ("FAKE BOUGHT ITEM " + itemData.itemName);
				}
				idInGame++;
			}
		}
		PlayerController.Instance.SaveUserDataToDevice ();
	}

	/// <summary>
	/// Instance checks only whether "disableads" exists, not its value, when it applies this again
	/// at the next creation.
	/// </summary>
	public void DisableAds() {
		FreewheelController.Instance.overrideDisable = true;
		UpsightController.Instance.overrideDisable = true;

		PlayerPrefs.SetInt ("disableads", 1);
	}

	public void ShowAchievements() {
		AchievementsManager.ShowAchievements ();
	}

	/// <summary>
	/// Destroys every active GameObject, including this persistent panel, so the next Instance
	/// access creates a new one. Destruction is deferred, so the reload of the current level index
	/// still runs.
	/// </summary>
	public void ResetSCene() {
		Debug.Log ("<color=red>--- SUPER FORCEFUL RESET SCENE ---</color>");

		GameObject[] allObjects = GameObject.FindObjectsOfType<GameObject> ();
		
		foreach (GameObject go in allObjects) {
			Destroy (go);
		}

		Application.LoadLevel (Application.loadedLevel);
	}

	public void TestFreewheel() {
		FreewheelController.Instance.RequestTestAds ();
	}

	public void TestUpsight() {
		UpsightController.Instance.DoPlacement (UpsightPlacement.game_menu);
	}

	public void PlayMovie() {
		Handheld.PlayFullScreenMovie("merge.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
	}

	/// <summary>
	/// Throws if no GameController is in the scene; otherwise ends the game with zeros and hides
	/// the panel.
	/// </summary>
	public void EndGame() {
		GameObject.FindObjectOfType<GameController> ().MiniGameEnded (0f, 0f);
		EnableGUI (false);
	}

	/// <summary>
	/// The exact-type checks do not match subclasses. Each matched controller gets a very large
	/// bomMaxTime, and nothing happens if no MiniGameControl exists.
	/// </summary>
	public void PauseTimer() {
		MiniGameControl control = GameObject.FindObjectOfType<MiniGameControl>();
		if (control == null) return;

		if (control.GetType () == typeof (PurakuriController)) {
			(control as PurakuriController).bomMaxTime = 1000000000f;
		}

		if (control.GetType () == typeof (PancakeControl)) {
			(control as PancakeControl).bomMaxTime = 100000000f;
		}

		if (control.GetType () == typeof (SegwayControl)) {
			(control as SegwayControl).bomMaxTime = 100000000f;
		}

		if (control.GetType () == typeof (JudoControl)) {
			(control as JudoControl).bomMaxTime = 100000000f;
		}

		if (control.GetType () == typeof (BearistaControl)) {
			(control as BearistaControl).bomMaxTime = 100000000f;
		}
	}

	public void EnableGlitchDebug() {
		GameObject.Find ("GlitchDebug(Clone)").transform.GetChild(0).GetComponent<Canvas>().enabled = true;
	}

	/// <summary>
	/// Nothing in this class sets cycleScenes back to false, so cycling runs until the object is
	/// disabled via disableOverride or destroyed.
	/// </summary>
	public void CycleScenes() {
		cycleScenes = true;
		cycleTimer = 1000;

		EnableGUI (false);
	}

	/// <summary>
	/// Re-enabling the component restarts the 3 s wait, which cancels the immediate first step that
	/// CycleScenes arranges.
	/// </summary>
	private void OnEnable() {
		cycleTimer = 0.0f;
	}

	/// <summary>
	/// On the main menu, presses the button for lastGameID and moves to the next id. In any other
	/// scene, sets the game state to eUnknown. Both branches restart the 3 s wait.
	/// </summary>
	private void DoCycle() {
		if (Application.loadedLevel == (int)Scenes.eMainMenu) {
			switch (lastGameID) {
			case (int)GameIdList.ePurikura:
				GameObject.Find("Button_Purikura").GetComponent<Button>().onClick.Invoke();
				break;
			case (int)GameIdList.eJiuJitsu:
				GameObject.Find("Button_Jiujitsu").GetComponent<Button>().onClick.Invoke();
				break;
			case (int)GameIdList.eSegway:
				GameObject.Find("Button_Segway").GetComponent<Button>().onClick.Invoke();
				break;
			case (int)GameIdList.eBearista:
				GameObject.Find("Button_Bearista").GetComponent<Button>().onClick.Invoke();
				break;
			case (int)GameIdList.ePancake:
				GameObject.Find("Button_Pancake").GetComponent<Button>().onClick.Invoke();
				break;
			case (int)GameIdList.eFoodCourt:
				GameObject.Find("Button_FoodCourt").GetComponent<Button>().onClick.Invoke();
				break;
			default:
				// Any lastGameID matching none of the six cases presses Button_PlayAll, including
				// every value once the counter passes the listed ids.
				GameObject.Find("Button_PlayAll").GetComponent<Button>().onClick.Invoke();
				break;
			}
			lastGameID++;
			
			cycleTimer = 0.0f;

			Debug.Log ("woooooooooooooo CYCLEEEE");
		}  else {
			GameController.Instance.UpdateGameState((int)GameState.eUnknown, true);

			cycleTimer = 0.0f;

			Debug.Log ("woooooooooooooo CYCLEEEE");
		}
	}
}
