/*
 * A singleton with no behaviour of its own. It is made on first use of Instance and kept across
 * scene loads, and any later copy destroys its GameObject in Awake.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
    private static ShopController _instance;

    public static ShopController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("ShopController").AddComponent<ShopController>();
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
}
