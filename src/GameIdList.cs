/// <summary>
/// Game ids by position, from ePurikura at 0 to eFoodCourt at 5.
/// </summary>
public enum GameIdList
{
    ePurikura,
    eJiuJitsu,
    eSegway,
    eBearista,
    ePancake,
    eFoodCourt
}
