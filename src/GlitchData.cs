/// <summary>
/// Pairs a peer ID string with a data string; both start null.
/// </summary>
public class GlitchData
{
	public string PeerID;
	public string Data;
}
