using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Achievements and leaderboards reported to Game Center (its stand-in's log).
public class AchievementsTests : GameTest
{
    /// <summary>
    /// Escape keeps any special characters in the ID literal. Callers append the value with spaces
    /// around it, as in " 10 ", so that 10 is not also counted inside 100 or 110.
    /// </summary>
    private int Reports(string report) { return Regex.Matches(Log, Regex.Escape("ReportAchievement " + report)).Count; }

    [Fact]
    public void PancakeFlipsReportTheirShare()
    {
        AchievementsManager.PancakeFlipped(100);
        // With 100 flips the report carries 25 and asks for the banner.
        Assert.Contains("[GameCenter] ReportAchievement " + AchievementsManager.AchievementPancakeFlip + " 25 banner:True", Log);
    }

    [Fact]
    public void PastTheMaxFlipsAndDrivingShareOneReportPer30Seconds()
    {
        // The clock stands at 1 s for the first batch of calls and at 31 s for the second.
        Frames(1, 1f);
        AchievementsManager.PancakeFlipped(400);
        AchievementsManager.PancakeFlipped(1);
        AchievementsManager.SegwayDriveIncrement(5000);
        // Of the three calls at 1 s only the first, 400 flips, is reported; the extra flip and the
        // drive at 5000 are held back, so the two achievements share one report window.
        Assert.Equal(1, Reports(AchievementsManager.AchievementPancakeFlip));
        Assert.Equal(0, Reports(AchievementsManager.AchievementSegwayDrive));
        Frames(1, 30f);
        AchievementsManager.SegwayDriveIncrement(5100);
        AchievementsManager.PancakeFlipped(1);
        // After 30 more seconds the drive at 5100 is reported. The flip that follows in the same
        // instant is still held back, leaving the pancake count at one.
        Assert.Equal(1, Reports(AchievementsManager.AchievementSegwayDrive));
        Assert.Equal(1, Reports(AchievementsManager.AchievementPancakeFlip));
    }

    [Fact]
    public void OffroadReportsEachStepOfMoreThan50Metres()
    {
        AchievementsManager.SegwayOffroadIncrement(50);
        AchievementsManager.SegwayOffroadIncrement(100);
        AchievementsManager.SegwayOffroadIncrement(150);
        AchievementsManager.SegwayOffroadIncrement(175);
        // Of the four totals only two lead to a report, one carrying 50 and the other 87.5.
        Assert.Equal(2, Reports(AchievementsManager.AchievementSegwayOffroad));
        Assert.Equal(1, Reports(AchievementsManager.AchievementSegwayOffroad + " 50 "));
        Assert.Equal(1, Reports(AchievementsManager.AchievementSegwayOffroad + " 87.5 "));
    }

    [Fact]
    public void CounterRules()
    {
        AchievementsManager.PurikuraPhoto(4);
        // Four photos report nothing for this achievement, and nine report it once with 10.
        Assert.Equal(0, Reports(AchievementsManager.AchievementPurikuraPhoto10));
        AchievementsManager.PurikuraPhoto(5);
        Assert.Equal(1, Reports(AchievementsManager.AchievementPurikuraPhoto10 + " 10 "));

        AchievementsManager.BearistaFinishCup();
        AchievementsManager.BearistaFinishCup();
        AchievementsManager.BearistaSpill();
        AchievementsManager.BearistaFinishCup();
        AchievementsManager.PancakeGreatCatch();
        // The counts asserted below cover the whole sequence, calls before and after NewSession
        // alike, so each achievement must have been reported with 10 exactly twice in all.
        AchievementsManager.NewSession();
        AchievementsManager.PancakeGreatCatch();
        AchievementsManager.PurikuraPhoto(5);
        Assert.Equal(2, Reports(AchievementsManager.AchievementBearistaSpill + " 10 "));
        Assert.Equal(2, Reports(AchievementsManager.AchievementPancakeCatch + " 10 "));
        Assert.Equal(2, Reports(AchievementsManager.AchievementPurikuraPhoto10 + " 10 "));

        for (int i = 0; i < 5; i++) AchievementsManager.JiujitsuPerfectMove();
        // Five perfect moves give no report of 100 for AchievementJiujitsuMove15 and one report of
        // 10 for AchievementJiuJitsuMove50.
        Assert.Equal(0, Reports(AchievementsManager.AchievementJiujitsuMove15 + " 100 "));
        Assert.Equal(1, Reports(AchievementsManager.AchievementJiuJitsuMove50 + " 10 "));
    }

    [Fact]
    public void GameCenterCalls()
    {
        AchievementsManager.Init();
        AchievementsManager.ShowLeaderboards();
        FFADebugGUI.Instance.ShowAchievements();
        AchievementsManager.ReportScore(AchievementsManager.LeaderboardPancakes, 1200);
        FFADebugGUI.Instance.ResetAchievements();
        FFADebugGUI.Instance.GetAchievements50();
        Assert.Contains("[GameCenter] Authenticate", Log);
        Assert.Contains("[GameCenter] ShowLeaderboards", Log);
        Assert.Contains("[GameCenter] ShowAchievements", Log);
        Assert.Contains("[GameCenter] ReportScore " + AchievementsManager.LeaderboardPancakes + " 1200", Log);
        Assert.Contains("[GameCenter] ResetAchievements", Log);
        // GetAchievements50 on the overlay is expected to report AchievementBearistaServe once
        // with the value 50.
        Assert.Equal(1, Reports(AchievementsManager.AchievementBearistaServe + " 50 "));
    }
}
