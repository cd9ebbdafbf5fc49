/// <summary>
/// A per-game best score, saved by PlayerController as gameId:highscore.
/// </summary>
[System.Serializable]
public class GamePlayed
{
    public int gameId;
    public int Highscore;
}
