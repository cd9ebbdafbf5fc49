/*
 * Once, at start, shrinks its RectTransform below its anchor area by 40% of the screen width and
 * 50% of the screen height.
 */
using UnityEngine;

public class ScreenMessageSize : MonoBehaviour {

    RectTransform screenRect;

    void Start()
    {
        screenRect = GetComponent<RectTransform>();
        if (screenRect != null)
        {
            screenRect.sizeDelta = new Vector2(-Screen.width * 0.4f, -Screen.height * 0.5f);
        }
    }

}
