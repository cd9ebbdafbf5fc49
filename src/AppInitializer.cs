/*
 * Keeps one AppInitializer alive across scenes. On start it brings up the app's controller
 * singletons by reading each one's Instance property. It then downloads a JSON settings document
 * from one of two inspector URLs, chosen by use_daltara. The parsed values go into static fields
 * that other code reads: the localization URL, the font version, and the master server and
 * facilitator endpoints for the environment named in the JSON. The endpoints are also stored in
 * PlayerPrefs. HasLoadedJSON becomes true only when parsing reaches its end, so check it before
 * relying on these statics.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ScriptOrder(-200)]
public class AppInitializer : MonoBehaviour
{
    //## TO INITIALIZE ##
    private GlitchDebug glitchDebug;
    private FFADebugGUI ffaDebug;
    private GameController gameController;
    private GameDataController gameDataController;
    private PlayerController playerController;
    private ShopController shopController;
    private GUI_Controller guiController;
    private EventController eventController;
    private UpsightController upsightManager;
    private MultiplayerConnector multiplayerConnector;
    private SystemAudioController audioController;
    private FreewheelController freewheelController;
    private MusicManager musicManager;

    //## ENVIRONMENT SETTINGS ##
    public static bool HasLoadedJSON = false;
    /// <summary>
    /// These server fields are set only when the JSON's environment block is found; otherwise they
    /// keep their earlier values.
    /// </summary>
    public static string MasterServerIP;
    public static int MasterServerPort;
    public static string FacilitatorIP;
    public static int FacilitatorPort;
    public static string LocalizationURL;
    public static long fontVersion;

    // settings.json location
    public string url_cn;
    public string url_gn;
    public bool use_daltara;

    //## OTHER ##
    public static AppInitializer _instance;

    /// <summary>
    /// The first instance to wake claims _instance and survives scene loads; a later copy destroys
    /// its whole GameObject, so Start and the settings download run once.
    /// </summary>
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

    public void OnLevelWasLoaded(int level)
    {
        Handheld.StopActivityIndicator();   //hacky workaround for device helper plugin indicator bug
    }

    // Use this for initialization
    void Start()
    {
        //sleep timeout fix
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //Instantiate Singletons
        GlitchDebug.Log("AppInitializer", "GUI");
        // Reading each Instance property creates that singleton if it does not exist yet
        // (EventController's getter loads a prefab, for example), so these lines set the order in
        // which the controllers come up.
        gameDataController = GameDataController.Instance;
        gameController = GameController.Instance;
        playerController = PlayerController.Instance;
        eventController = EventController.Instance;
        shopController = ShopController.Instance;
        guiController = GUI_Controller.Instance;
        multiplayerConnector = MultiplayerConnector.Instance;
        glitchDebug = GlitchDebug.Instance;
        ffaDebug = FFADebugGUI.Instance;
        freewheelController = FreewheelController.Instance;
        upsightManager = UpsightController.Instance;
        musicManager = MusicManager.Instance;
        audioController = SystemAudioController.Instance;

        //Load settings.json and fontVersion
        StartCoroutine(LoadSettings());
    }

    /// <summary>
    /// /////////////
    /// COROUTINES
    /// </summary>
    /////
    
    //manually load app settings
    IEnumerator LoadSettings()
    {
        GlitchDebug.Log("Settings.json starting download", "info");

        string url;
        // use_daltara picks url_gn; otherwise url_cn is fetched.
        if(use_daltara == true)
        {
            url = url_gn;
        }
        else
        {
            url = url_cn;
        }

        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the request finishes. ParseJSON then reads
        // the response text whatever the outcome.
        yield return www;

        GlitchDebug.Log("Settings.json download completed", "info");

        ParseJSON(www);
        yield return null;
    }

    /////////////
    /// FUNCTIONS
    /////
    void ParseJSON(WWW www)
    {
        GlitchDebug.Log("Downloaded settings.json content", "info");      
        // Deserialize yields null, or a non-dictionary that the cast turns into null, for anything
        // other than a JSON object; the method then returns before HasLoadedJSON is set.
        Dictionary<string, object> map = Json.Deserialize(www.text) as Dictionary<string, object>;

        if (map == null)
        {
            return;
        }

        //localization
        if (map.ContainsKey("localizationURL"))
        {
            LocalizationURL = map["localizationURL"] as string;
        }
        else
        {
            // A missing key resets the URL to null, so readers can tell that no localization
            // source was given.
            LocalizationURL = null;
        }

        //font version
        if (map.ContainsKey("fontVersion"))
        {
            // MiniJSON returns JSON integers as long, hence the unboxing cast; without the key,
            // fontVersion keeps its previous value.
            fontVersion = (long)map["fontVersion"]; 
        }

        //server settings
        if (map.ContainsKey("environment"))
        {
            // The value names another top-level key; for example,
            // {"environment":"prod","prod":{...}} selects the "prod" object for the server fields.
            string environment = map["environment"] as string;

            if (map.ContainsKey(environment))
            {
                Dictionary<string, object> environments = map[environment] as Dictionary<string, object>;

                if (environments == null)
                {
                    // A block that is not a JSON object exits here, leaving HasLoadedJSON false.
                    return;
                }

                MasterServerIP = environments["MasterServerIP"] as string;
                // Port numbers arrive as long and are narrowed to int to match PlayerPrefs.SetInt.
                MasterServerPort = (int)(environments["MasterServerPort"] as long?);
                FacilitatorIP = environments["FacilitatorIP"] as string;
                FacilitatorPort = (int)(environments["FacilitatorPort"] as long?);

                //save to playerprefs
                PlayerPrefs.SetString("MasterServerIP", MasterServerIP);
                PlayerPrefs.SetInt("MasterServerPort", MasterServerPort);
                PlayerPrefs.SetString("FacilitatorIP", FacilitatorIP);
                PlayerPrefs.SetInt("FacilitatorPort", FacilitatorPort);
                // Save writes the preferences to disk now rather than at application quit.
                PlayerPrefs.Save();

                //Debug
                GlitchDebug.Log("MasterServer set to: " + MasterServerIP + ":" + MasterServerPort, "info");
                GlitchDebug.Log("Facilitator set to: " + FacilitatorIP + ":" + FacilitatorPort, "info");
            }
        }

        // This is also reached when the environment key or its block is absent, so true means
        // parsing finished, not that the server fields were set.
        HasLoadedJSON = true;
        GlitchDebug.Log("Settings.json parsing completed", "info");
    }
}
