/// <summary>
/// A mini-game control with no members beyond those of MiniGameControl.
/// </summary>
public class JudoControl : MiniGameControl
{
}
