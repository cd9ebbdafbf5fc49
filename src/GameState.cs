/// <summary>
/// The states GameController switches between; eUnknown returns to the main menu.
/// </summary>
public enum GameState
{
    eUnknown,
    Shop,
    State_GameIngame
}
