/*
 * A singleton made from the GlitchDebug prefab in Resources and kept across scene loads. Log is
 * static and writes straight to Unity's console as "[type] message", without creating the
 * instance.
 */
using UnityEngine;

/// <summary>
/// On-device debug console, made from the GlitchDebug prefab; its Canvas (first child) starts
/// disabled.
/// </summary>
public class GlitchDebug : MonoBehaviour
{
    private static GlitchDebug _instance;

    public static GlitchDebug Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("GlitchDebug", typeof(GameObject)));
                _instance = go.GetComponent<GlitchDebug>();
            }

            return _instance;
        }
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

    public static void Log(string message, string type)
    {
        // For example, Log("GUI layout set to Shop", "GUI") prints "[GUI] GUI layout set to Shop".
        Debug.Log("[" + type + "] " + message);
    }
}
