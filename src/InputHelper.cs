/*
 * Copies the positions of this frame's touches into new GlitchTouch objects, in Input.touches
 * order; with no touches it returns an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InputHelper
{
    public static List<GlitchTouch> GetTouches()
    {
        List<GlitchTouch> touches = new List<GlitchTouch>();
        foreach (Touch touch in Input.touches)
        {
            GlitchTouch glitchTouch = new GlitchTouch();
            glitchTouch.position = touch.position;
            touches.Add(glitchTouch);
        }
        return touches;
    }
}
