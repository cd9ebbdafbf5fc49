using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job 3: achievements and leaderboards reported to Game Center (its stand-in's log).
public class AchievementsTests : GameTest
{
    private int Reports(string id) { return Regex.Matches(Log, "ReportAchievement freefurall." + id).Count; }

    [Fact]
    public void PancakeFlipsReportTheirShare()
    {
        AchievementsManager.PancakeFlipped(100);
        Assert.Contains("[GameCenter] ReportAchievement freefurall.pancakes.flip 25 banner:True", Log);
    }

    [Fact]
    public void PastTheMaxFlipsAndDrivingShareOneReportPer30Seconds()
    {
        Frames(1, 1f);
        AchievementsManager.PancakeFlipped(400);
        AchievementsManager.PancakeFlipped(1);
        AchievementsManager.SegwayDriveIncrement(5000);
        Assert.Equal(1, Reports("pancakes.flip"));
        Assert.Equal(0, Reports("segway.drive"));
        Frames(1, 30f);
        AchievementsManager.SegwayDriveIncrement(5100);
        AchievementsManager.PancakeFlipped(1);
        Assert.Equal(1, Reports("segway.drive"));
        Assert.Equal(1, Reports("pancakes.flip"));
    }

    [Fact]
    public void OffroadReportsEachStepOfMoreThan50Metres()
    {
        AchievementsManager.SegwayOffroadIncrement(50);
        AchievementsManager.SegwayOffroadIncrement(100);
        AchievementsManager.SegwayOffroadIncrement(150);
        AchievementsManager.SegwayOffroadIncrement(175);
        Assert.Equal(2, Reports("segway.offroad"));
        Assert.Contains("segway.offroad 50 ", Log);
        Assert.Contains("segway.offroad 87.5 ", Log);
    }

    [Fact]
    public void CounterRules()
    {
        AchievementsManager.PurikuraPhoto(4);
        Assert.Equal(0, Reports("purikura.photos10"));
        AchievementsManager.PurikuraPhoto(5);
        Assert.Contains("purikura.photos10 10 ", Log);

        AchievementsManager.BearistaFinishCup();
        AchievementsManager.BearistaFinishCup();
        AchievementsManager.BearistaSpill();
        AchievementsManager.BearistaFinishCup();
        AchievementsManager.PancakeGreatCatch();
        AchievementsManager.NewSession();
        AchievementsManager.PancakeGreatCatch();
        AchievementsManager.PurikuraPhoto(5);
        Assert.Equal(2, Regex.Matches(Log, "bearista.spill 10 ").Count);
        Assert.Equal(2, Regex.Matches(Log, "greatcatch 10 ").Count);
        Assert.Equal(2, Regex.Matches(Log, "photos10 10 ").Count);
    }

    [Fact]
    public void GameCenterCalls()
    {
        AchievementsManager.Init();
        AchievementsManager.ShowLeaderboards();
        FFADebugGUI.Instance.ShowAchievements();
        AchievementsManager.ReportScore(AchievementsManager.LeaderboardPancakes, 1200);
        FFADebugGUI.Instance.ResetAchievements();
        Assert.Contains("[GameCenter] Authenticate", Log);
        Assert.Contains("[GameCenter] ShowLeaderboards", Log);
        Assert.Contains("[GameCenter] ShowAchievements", Log);
        Assert.Contains("[GameCenter] ReportScore freefurall.scorepancakes 1200", Log);
        Assert.Contains("[GameCenter] ResetAchievements", Log);
    }
}
