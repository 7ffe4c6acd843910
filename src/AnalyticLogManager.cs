/*
 * Every method here sends exactly one event through the static GameAnalytics class and keeps no
 * state, so callers can use them in any order. Event names are built from colon-separated parts,
 * such as ClassicMode:KillCount. Booster purchases are recorded as coins spent, and the coin video
 * as coins earned.
 */
using GameAnalyticsSDK;

/// <summary>
/// Sends each counted action to GameAnalytics: progression for a round, resource events for coins
/// spent or earned, design events for the rest.
/// </summary>
public static class AnalyticLogManager
{
	public static void ClassicModeStartCount ()
	{
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "ClassicMode");
	}

	public static void ClassicModeRewardedStartCount ()
	{
		GameAnalytics.NewDesignEvent ("ClassicMode:RewardedStart");
	}

	public static void ClassicScore (int score)
	{
		// The score travels as the progression event's score, which ends the ClassicMode
		// progression opened by ClassicModeStartCount.
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "ClassicMode", score);
	}

	public static void ClassicSurviveTime (int seconds)
	{
		// The int seconds becomes the design event's float value; kill counts, levels and skin ids
		// are passed the same way.
		GameAnalytics.NewDesignEvent ("ClassicMode:SurviveTime", seconds);
	}

	public static void ClassicKillCount (int kills)
	{
		GameAnalytics.NewDesignEvent ("ClassicMode:KillCount", kills);
	}

	public static void GrowBoosterUse ()
	{
		GameAnalytics.NewDesignEvent ("Booster:Grow:Use");
	}

	public static void GhostBoosterUse ()
	{
		GameAnalytics.NewDesignEvent ("Booster:Ghost:Use");
	}

	public static void GrowBoosterBuy ()
	{
		// The amount is fixed at 50 here and nothing is passed in, so this event records 50 coins
		// spent on a Grow booster whatever the caller charged.
		GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "coin", 50, "Booster", "Grow");
	}

	public static void GhostBoosterBuy ()
	{
		GameAnalytics.NewResourceEvent (GAResourceFlowType.Sink, "coin", 50, "Booster", "Ghost");
	}

	public static void UserLevels (int level)
	{
		GameAnalytics.NewDesignEvent ("User:Level", level);
	}

	public static void UnlockVeteranSkin (int skinId)
	{
		GameAnalytics.NewDesignEvent ("Skin:Veteran:Unlock", skinId);
	}

	public static void UnlockPremiumSkin (int skinId)
	{
		GameAnalytics.NewDesignEvent ("Skin:Premium:Unlock", skinId);
	}

	public static void VideoRequestTotal ()
	{
		GameAnalytics.NewDesignEvent ("Video:Request");
	}

	public static void VideoForDoubleMassStart ()
	{
		GameAnalytics.NewDesignEvent ("Video:DoubleMassStart");
	}

	public static void VideoForXPbooster ()
	{
		GameAnalytics.NewDesignEvent ("Video:XPBooster");
	}

	public static void VideoForCoin ()
	{
		// Recorded as a Source flow, the opposite of the booster purchases: 25 coins earned from a
		// video.
		GameAnalytics.NewResourceEvent (GAResourceFlowType.Source, "coin", 25, "Video", "Coin");
	}
}
