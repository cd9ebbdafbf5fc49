/*
 * Tracks per-session minigame progress in static counters and reports each achievement as a
 * completion fraction, scaled to a percentage, through GlitchNative, while score and UI calls pass
 * straight through. Game code feeds events or running totals into the event methods, each of which
 * updates its counter and reports at once or when a threshold is crossed. NewSession must be
 * called to clear the counters between sessions. Once a pancake-flip or segway total reaches its
 * maximum, further reports are throttled by a 30-second cooldown: pancake flips and segway drive
 * share one timestamp, and offroad has its own.
 */
using UnityEngine;

public class AchievementsManager
{
	//Pancakes
	public const string AchievementPancakeFlip = "freefurall.pancakes.flip";
	public const string AchievementPancakeCatch = "freefurall.pancakes.greatcatch";

	//Segway
	public const string AchievementSegwayOffroad = "freefurall.segway.offroad";
	public const string AchievementSegwayDrive = "freefurall.segway.drive";

	//Jiujitsu
	public const string AchievementJiujitsuMove15 = "freefurall.jiujitsu.moves15";
	public const string AchievementJiuJitsuMove50 = "freefurall.jiujitsu.moves50";

	//Purikura
	public const string AchievementPurikuraPhoto = "freefurall.purikura.photo";
	public const string AchievementPurikuraPhoto10 = "freefurall.purikura.photos10";

	//Food Court
	public const string AchievementFoodcourtSurvive = "freefurall.foodcourt.survive";
	public const string AchievementFoodcourtCheese = "freefurall.foodcourt.cheese";

	//Bearista
	public const string AchievementBearistaSpill = "freefurall.bearista.spill";
	public const string AchievementBearistaServe = "freefurall.bearista.serve";

	//Leaderboards
	public const string LeaderboardPlayAll = "freefurall.score";

	public const string LeaderboardSegway = "freefurall.scoresegway";
	public const string LeaderboardJiuJitsu = "freefurall.scorejiujitsu";
	public const string LeaderboardPurikura = "freefurall.scorepurikura";
	public const string LeaderboardFoodcourt = "freefurall.scorefoodcourt";
	public const string LeaderboardBearista = "freefurall.scorebearista";
	public const string LeaderboardPancakes = "freefurall.scorepancakes";

	/// <summary>
	/// Time.time of the last throttled report, shared by PancakeFlipped and SegwayDriveIncrement;
	/// zero means no report yet and turns the cooldown check off.
	/// </summary>
	private static float lastAchevementReportTime = 0;
	/// <summary>
	/// Minimum growth of a segway total, in the units the caller passes, before another report is
	/// sent.
	/// </summary>
	private const int segwayUpdateRate = 50; //50m
	private const int AchievementReportCooldown = 30;/// segon
	//Total points for Pancakes
	private static int pancakesFlipLastReport = 0;
	private static int pancakesFlipCounter = 0;
	private const int pancakesFlipMax = 400;
	//Perfect catches
	private static int pancakesCatchCounter = 0;
	private const int pancakesCatchMax = 10;
	//Total distance on offroad mode in a single/multi run
	private static float lastAchevementOffroadReportTime = 0;
	private static float segwayOffroadLastReport = 0;
	private static float segwayOffroadCounter = 0;
	private const float segwayOffroadMax = 200f;
	//Total distance
    private static float segwayDriveLastReport = 0;
    private static float segwayDriveCounter = 0;
    private const float segwayDriveMax = 1000f;
	//No. of perfect moves 
	private static int jiujitsuMovesCounter = 0;
	private static int jiujitsuConsecutiveMovesCounter = 0;
	private const int jiuJitsuFirstMoveMax = 15;
	private const int jiuJitsuSecondMoveMax = 50;
	//Total photos
	private static int purikuraPhotoCounter = 0;
	private const int purikuraPhotoMax = 10;
	private const int purikuraRequiredStickerCount = 5;
	//Radical photos
	private static int purikuraRadicalPhotoCounter = 0;
	private const int purikuraRadicalPhotoConsecutiveMax = 3;
	//Survival time in food court
	private static float foodcourtSurviveLastReport = 0;
	private static float foodcourtSurviveTimer = 0;
	private const float foodcourtSurviveMax = 2;
	//Remove Cheesers
	private static int foodcourtCheeseCounter = 0;
	private const int foodcourtCheeseMax = 5;
	//Cups spilled
	private static float bearistaSpillCounter = 0;
	private const int bearistaSpillMax = 10;
	//Served customers
	private static float bearistaServeCounter = 0;
	private const int bearistaServeMax = 60;

	public static void Init()
	{
		GlitchNative.GameCenterAuthenticate();
	}
	
	public static void ShowLeaderboards()
	{
		GlitchNative.GameCenterShowLeaderboards();
	}
	
	public static void ShowAchievements()
	{
		GlitchNative.GameCenterShowAchievements();
	}

	public static void ReportScore(string id, int score)
	{
		GlitchNative.GameCenterReportScore(id, score);
	}
	
	public static void ReportAchievement(string id, float score, bool showBanner)
	{
		// Converts the 0-to-1 fraction to a percentage before forwarding, so 0.3 becomes 30;
		// fractions above 1 are passed on unclamped.
		GlitchNative.GameCenterReportAchievement(id, score*100, showBanner);
	}
	
	public static void ResetAchievements()
	{
		GlitchNative.GameCenterResetAchievements();
	}

	/// <summary>
	/// Clears the session counters, their last-report markers and both cooldown timestamps. The
	/// consecutive jiu-jitsu count is cleared only by JiujitsuConsecutivePerfectMoveReset.
	/// </summary>
	public static void NewSession()
	{
		bearistaServeCounter = 0;
		bearistaSpillCounter = 0;
		foodcourtCheeseCounter = 0;
		jiujitsuMovesCounter = 0;
		pancakesCatchCounter = 0;
		purikuraPhotoCounter = 0;
		pancakesFlipCounter = 0;
		purikuraRadicalPhotoCounter = 0;
		segwayDriveCounter = 0;
		segwayOffroadCounter = 0;
		foodcourtSurviveTimer = 0;
		lastAchevementReportTime = 0;
		lastAchevementOffroadReportTime = 0;
		segwayOffroadLastReport = 0;
		segwayDriveLastReport = 0;
		foodcourtSurviveLastReport = 0;
	}

	public static void PancakeFlipped(int pancakesCurrentFlips)
	{
		pancakesFlipCounter += pancakesCurrentFlips;
		
		// Integer division, so the cooldown applies only once the total reaches 400: 399 gives 0
		// and reports 99.75 unthrottled, while 450 gives 1 and reports at most once per 30
		// seconds.
		if (pancakesFlipCounter / pancakesFlipMax >= 1)
		{
			if (lastAchevementReportTime != 0 && lastAchevementReportTime+AchievementReportCooldown > Time.time)
			{
				return;
			}
			lastAchevementReportTime = Time.time;
		}
		ReportAchievement(AchievementPancakeFlip, (float)pancakesFlipCounter / pancakesFlipMax, true);
	}

	public static void PancakeGreatCatch()
	{
		pancakesCatchCounter++;
		ReportAchievement(AchievementPancakeCatch, (float)pancakesCatchCounter / pancakesCatchMax, true);
	}

	public static void SegwayOffroadIncrement(float magnitude)
	{
		// The argument is the running distance, not a delta, so it replaces the counter instead of
		// adding to it.
		segwayOffroadCounter = magnitude;
        // Reports only after the distance has grown by more than 50 since the last report; for
        // example, with a last report of 0, a distance of 60 reports 60/200 = 0.3, and the next
        // report needs more than 110.
        if (segwayOffroadCounter - segwayOffroadLastReport > segwayUpdateRate)
		{
			// The marker advances before the cooldown check, so a report skipped by the cooldown
			// is not retried until another 50 is covered.
			segwayOffroadLastReport = segwayOffroadCounter;
			if (segwayOffroadCounter / segwayOffroadMax >= 1)
			{
				if (lastAchevementOffroadReportTime != 0 && lastAchevementOffroadReportTime + AchievementReportCooldown > Time.time)
				{
					return;
				}
				lastAchevementOffroadReportTime = Time.time;
			}
			ReportAchievement(AchievementSegwayOffroad, segwayOffroadCounter / segwayOffroadMax, true);
		}
	}

	public static void SegwayDriveIncrement(float magnitude)
	{
		segwayDriveCounter = magnitude;
		if (segwayDriveCounter - segwayDriveLastReport > segwayUpdateRate)
		{
			segwayDriveLastReport = segwayDriveCounter;
			if (segwayDriveCounter / segwayDriveMax >= 1)
			{
				// Shares its timestamp with PancakeFlipped, so a recent completed pancake report
				// also delays this one.
				if (lastAchevementReportTime != 0 && lastAchevementReportTime + AchievementReportCooldown > Time.time)
				{
					return;
				}
				lastAchevementReportTime = Time.time;
			}
			ReportAchievement(AchievementSegwayDrive, segwayDriveCounter / segwayDriveMax, true);
		}
	}

	public static void JiujitsuPerfectMove()
	{
		jiujitsuMovesCounter++;
		// Both counters advance together: the 15-move achievement uses the session total and the
		// 50-move one uses the streak.
		jiujitsuConsecutiveMovesCounter++;
		ReportAchievement(AchievementJiujitsuMove15, (float)jiujitsuMovesCounter / jiuJitsuFirstMoveMax, true);
		ReportAchievement(AchievementJiuJitsuMove50, (float)jiujitsuConsecutiveMovesCounter / jiuJitsuSecondMoveMax, true);
	}

	public static void JiujitsuConsecutivePerfectMoveReset()
	{
		jiujitsuConsecutiveMovesCounter = 0;
	}

	public static void PurikuraPhoto(int dropTargets)
	{
		// Photos with fewer than 5 stickers are ignored and report nothing.
		if (dropTargets >= purikuraRequiredStickerCount)
		{
			purikuraPhotoCounter++;
			ReportAchievement(AchievementPurikuraPhoto10, (float)purikuraPhotoCounter / purikuraPhotoMax, true);
		}
	}

	public static void PurikuraRadicalPhoto()
	{
		purikuraRadicalPhotoCounter++;
		ReportAchievement(AchievementPurikuraPhoto, (float)purikuraRadicalPhotoCounter / purikuraRadicalPhotoConsecutiveMax, true);
	}

	public static void PurikuraRadicalPhotoReset()
	{
		purikuraRadicalPhotoCounter = 0;
	}

	public static void FoodcourtSurviveTime()
	{
		// Intended to be called every frame: it accumulates frame time and reports at most once
		// per 3 seconds of it, as timer/120, so 60 seconds reports 0.5, which becomes 50.
		foodcourtSurviveTimer += Time.deltaTime;

		if (foodcourtSurviveTimer - foodcourtSurviveLastReport > 3)
		{
			foodcourtSurviveLastReport = foodcourtSurviveTimer;
			ReportAchievement(AchievementFoodcourtSurvive, foodcourtSurviveTimer / 120, true);
		}
	}

	public static void FoodcourtCheese() 
	{
		foodcourtCheeseCounter++;
		ReportAchievement(AchievementFoodcourtCheese, (float)foodcourtCheeseCounter / foodcourtCheeseMax, true);
	}

	public static void BearistaServe()
	{
		bearistaServeCounter++;
		ReportAchievement(AchievementBearistaServe, bearistaServeCounter / bearistaServeMax, true);
	}

	public static void BearistaFinishCup()
	{
		// Each finished cup extends a streak that BearistaSpill clears, and that streak is
		// reported against 10 under the spill achievement id.
		bearistaSpillCounter++;
		ReportAchievement(AchievementBearistaSpill, bearistaSpillCounter / bearistaSpillMax, true);
	}

	public static void BearistaSpill()
	{
		bearistaSpillCounter = 0;
	}
}
