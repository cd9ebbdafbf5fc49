/*
 * A plain data holder for a bonus string with its colour, font size and duration; it has no
 * behaviour.
 */
using UnityEngine;

public class BonusText
{
    public string bonusString;
    public Color color;
    public int fontSize;
    public float duration;
}
