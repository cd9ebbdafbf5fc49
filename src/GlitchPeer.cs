/// <summary>
/// Holds only a peer ID string, which starts null.
/// </summary>
public class GlitchPeer
{
    public string PeerID;
}
