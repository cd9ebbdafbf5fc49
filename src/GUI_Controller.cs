/*
 * A lazily made singleton that survives scene loads. On its first Awake it wires two
 * EventController callbacks: meter values go to the first BearOMeter found in the loaded scene,
 * and score values are kept in a field. SetGUILayout records the state it is given and logs it.
 */
using UnityEngine;

/// <summary>
/// Keeps the interface layout of the game state and passes the in-game score and meter updates on.
/// </summary>
public class GUI_Controller : MonoBehaviour
{
    public enum TransitionType
    {
        None
    }

    private static GUI_Controller _instance;

    public static GUI_Controller Instance
    {
        get
        {
            // A new GameObject is made only when none exists yet; its Awake runs inside
            // AddComponent and claims the instance slot.
            if (_instance == null)
            {
                _instance = new GameObject("GUI_Controller").AddComponent<GUI_Controller>();
            }

            return _instance;
        }
    }

    private GameState currentLayout = GameState.eUnknown;
    private float currentScore;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);

            // This assigns rather than subscribes, so it replaces any handler set before.
            EventController.Instance.OnUpdateOMeter = delegate(float value)
            {
                // The meter is searched for on every update, so one in a newly loaded scene is
                // found; with none present, the value is dropped.
                BearOMeter meter = FindObjectOfType<BearOMeter>();
                if (meter != null)
                {
                    meter.goalFillAmount = value;
                }
            };
            EventController.Instance.OnUpdateScore = delegate(float value)
            {
                currentScore = value;
            };
        }
        else if (this != _instance)
        {
            // A second copy, such as one placed in a reloaded scene, destroys its whole GameObject
            // and keeps the first.
            Destroy(gameObject);
        }
    }

    public void SetGUILayout(GameState state, TransitionType transition, float duration)
    {
        currentLayout = state;
        GlitchDebug.Log("GUI layout set to " + state, "GUI");
    }
}
