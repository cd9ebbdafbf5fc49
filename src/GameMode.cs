/// <summary>
/// Two play modes; GameController keeps the chosen one in currentGameMode.
/// </summary>
public enum GameMode
{
    SingleDevice,
    MultiDevice
}
