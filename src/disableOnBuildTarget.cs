using UnityEngine;

public class disableOnBuildTarget : MonoBehaviour {
    
    public bool disableOnAndroid;
    public bool disableOnIOS;
    public bool disableOnWebplayer;
    public bool disableOnWebGL;
    
    void Start () {
    }
    
    void LateUpdate () {
        
#if UNITY_ANDROID
      if (disableOnAndroid) {
            gameObject.SetActive(false);
        }
#endif
        
#if UNITY_IOS  || UNITY_IPHONE
        if (disableOnIOS) {
            gameObject.SetActive(false);
        }
#endif

#if UNITY_WEBPLAYER
        if (disableOnWebplayer) {
            gameObject.SetActive(false);
        }
#endif

#if UNITY_WEBGL
        if (disableOnWebGL) {
            gameObject.SetActive(false);
        }
#endif
     
    }
}
