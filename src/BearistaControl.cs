/// <summary>
/// A mini-game control that adds no members of its own to MiniGameControl.
/// </summary>
public class BearistaControl : MiniGameControl
{
}
