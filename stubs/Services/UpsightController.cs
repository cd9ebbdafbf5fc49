// Stand-in for the Upsight ad and placement service: a behaviour on its own GameObject, kept
// across loads, that shows no ad and writes to the console what it is asked.
using UnityEngine;

public enum UpsightPlacement
{
    game_menu
}

public class UpsightController : MonoBehaviour
{
    private static UpsightController instance;

    public bool overrideDisable;

    public static UpsightController Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("UpsightController");
                instance = go.AddComponent<UpsightController>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    public void DoPlacement(UpsightPlacement placement)
    {
        if (overrideDisable)
        {
            Debug.Log("[Upsight] DoPlacement " + placement + ": ads disabled, no ad shown");
        }
        else
        {
            Debug.Log("[Upsight] DoPlacement " + placement + ": showing the ad");
        }
    }
}
