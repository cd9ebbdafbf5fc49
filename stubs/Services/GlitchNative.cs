// Stand-in for the native device and Game Center service (GlitchNative): nothing is sent anywhere;
// each call is written to the console through Debug.Log, so a run and a test can read it.
using System.Globalization;
using UnityEngine;

public static class GlitchNative
{
    public static void GameCenterAuthenticate()
    {
        Debug.Log("[GameCenter] Authenticate");
    }

    public static void GameCenterShowLeaderboards()
    {
        Debug.Log("[GameCenter] ShowLeaderboards");
    }

    public static void GameCenterShowAchievements()
    {
        Debug.Log("[GameCenter] ShowAchievements");
    }

    public static void GameCenterReportScore(string id, int score)
    {
        Debug.Log("[GameCenter] ReportScore " + id + " " + score);
    }

    public static void GameCenterReportAchievement(string id, float percent, bool showBanner)
    {
        Debug.Log("[GameCenter] ReportAchievement " + id + " " + percent.ToString(CultureInfo.InvariantCulture) + " banner:" + showBanner);
    }

    public static void GameCenterResetAchievements()
    {
        Debug.Log("[GameCenter] ResetAchievements");
    }

    // No music of the device's own player is ever playing here.
    public static bool IsMusicPlaying()
    {
        Debug.Log("[Device] IsMusicPlaying: False");
        return false;
    }
}
