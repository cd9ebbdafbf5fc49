/// <summary>
/// Carries one connection outcome in Type; the enum's comments give each value's integer, counted
/// from zero in declaration order.
/// </summary>
public class GlitchConnectionEvent
{
    public enum GlitchConnectionEventType
    {
        Connected,                      // 0
        ConnectionLost,                 // 1
        ConnectionToMasterServerFailed, // 2
        UnableToHostGame,               // 3
        UnableToJoinGame,               // 4
    }
    
    public GlitchConnectionEventType Type;
}
