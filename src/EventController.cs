/*
 * Holds public delegate fields that act as hooks for mini-game start, pause and finish, and for
 * in-game GUI score and meter updates. On first access, Instance instantiates the
 * "_EventController" prefab from Resources. Awake keeps the first instance across scenes and
 * destroys later copies. The hooks are plain delegate fields rather than events, so any holder of
 * the instance can assign, combine or invoke them.
 */
using UnityEngine;

public class EventController : MonoBehaviour
{
    private static EventController _instance;
    public delegate void InGameEnded(float scoreParameter1, float ScoreParameter2);
    public delegate void InGameStart();
    public delegate void InGamePause();
    public delegate void IngameGUIActions(float value);


    /// <summary>
    /// EventController Events
    /// </summary>
    //Mini-Games
    public InGameEnded OnMiniGameFinished;
    public InGamePause OnMiniGamePaused;
    public InGameStart OnMiniGameStarted;

    //GUI Events
    public IngameGUIActions OnUpdateScore;
    public IngameGUIActions OnUpdateOMeter;


    public static EventController Instance
    {
        get
        {
            if (_instance == null)
            {
                GlitchDebug.Log("************************** This is the first time EventController is instantiated **************************", "GUI");
                // Instantiate runs the prefab's Awake before returning, and Awake already sets
                // _instance; this line then assigns the same component.
                GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("_EventController", typeof(GameObject)));
                _instance = go.GetComponent<EventController>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// This lets callers check for the controller without triggering the prefab load that Instance
    /// would perform.
    /// </summary>
    public static bool IsInstantiated()
    {
        return (_instance != null);
    }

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
}
