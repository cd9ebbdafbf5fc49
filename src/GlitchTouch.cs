/*
 * The screen position of one touch, copied from Unity's Touch by InputHelper.
 */
using UnityEngine;

public class GlitchTouch
{
    public Vector2 position;
}
