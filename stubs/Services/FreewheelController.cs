// Stand-in for the Freewheel video-ad service: a behaviour on its own GameObject, kept across
// loads, that shows no ad and writes to the console what it is asked.
using UnityEngine;

public class FreewheelController : MonoBehaviour
{
    private static FreewheelController instance;

    public bool overrideDisable;

    public static FreewheelController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("FreewheelController");
                instance = go.AddComponent<FreewheelController>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public void RequestTestAds()
    {
        if (overrideDisable)
        {
            Debug.Log("[Freewheel] RequestTestAds: ads disabled, no ad shown");
        }
        else
        {
            Debug.Log("[Freewheel] RequestTestAds: showing a test ad");
        }
    }
}
