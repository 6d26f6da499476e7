/*
 * Writes each analytics event as one log line. Every Track method passes an event name and its
 * values to Write, which converts each value with Convert.ToString and joins them with spaces.
 * Describe flattens optional dictionary parameters into key=value pairs. TrackMissionEvent reads
 * the selected mission from MissionManager, so a mission must be selected when it is called. The
 * public fields only hold state for callers to set and read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics: each event is written to the log
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager>
{
	public enum GameplayMoment
	{
		BrokenFishingLine,
		CatchFish,
		Caught,
		ContinueMission,
		Exhausetd,
		ExitMission,
		PauseMission,
		PressHelpButton,
		ResetMission,
		ThrowFishingRod
	}

	public enum FtueMoment
	{
		ChargeScreen,
		FishCaught,
		FishTired,
		Hooked,
		MissionCompleted,
		PressFish,
		PressHooking,
		PressHuron,
		PressMenu,
		PressOntario,
		PressSlingshot,
		PressStart,
		PressSuperior,
		ReleaseSlingshot
	}

	public enum MissionMoment
	{
		Started,
		Completed,
		Failed,
		Abandoned
	}

	public enum ScreenName
	{
		ShopBills,
		ShopGold,
		TackleBox,
		Pictorial,
		Upgrade
	}

	public enum TransactionReceivedProduct
	{
		VirtualFreemiumCurrency,
		VirtualPremiumCurrency,
		Bills,
		Gold
	}

	public ScreenName currentScreen;
	public long currentMissionCastedTime;
	public int currentMissionCatchTimes;
	public int currentMissionBrokenLineTimes;

	public long GetNowTimestampInSeconds()
	{
		// This gives whole seconds since the Unix epoch, in UTC, regardless of the local time
		// zone.
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public void TrackGameplayMoment(GameplayMoment moment)
	{
		Write("gameplay", moment);
	}

	public void TrackFtueMoment(FtueMoment moment)
	{
		Write("ftue", moment);
	}

	public void TrackFtueStep(int step, Dictionary<string, object> parameters = null)
	{
		Write("ftue_step", step, Describe(parameters));
	}

	public void TrackMissionEvent(MissionMoment moment, string reason = "", int stars = 0, int score = 0)
	{
		// For example, Completed on mission 3 with 2 stars and score 150 logs "Analytics: mission
		// Completed 3  2 150"; the empty default reason leaves a double space.
		Write("mission", moment, Singleton<MissionManager>.Instance.SelectedMission.MissionIndex, reason, stars, score);
	}

	public void TrackDailyReward(TransactionReceivedProduct product, int amount)
	{
		Write("daily_reward", product, amount);
	}

	public void TrackGuiInteractor(string id)
	{
		Write("gui", id);
	}

	public void TrackItemBuy(string category, string item, int level, TransactionReceivedProduct currency, int price)
	{
		Write("item_buy", category, item, level, currency, price);
	}

	public void TrackItemUpgrade(string category, string part, int newLevel, TransactionReceivedProduct currency, int cost)
	{
		Write("item_upgrade", category, part, newLevel, currency, cost);
	}

	public void TrackEvent(string eventName, Dictionary<string, object> parameters)
	{
		Write(eventName, Describe(parameters));
	}

	private static string Describe(Dictionary<string, object> parameters)
	{
		// Null gives an empty string, so the log line ends in a trailing space, as in "ftue_step 4
		// ".
		if (parameters == null)
			return string.Empty;
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, object> pair in parameters)
			pairs.Add(pair.Key + "=" + pair.Value);
		// For example, {a: 1, b: 2} becomes "a=1,b=2", in the dictionary's enumeration order. A
		// null value leaves nothing after "=".
		return string.Join(",", pairs.ToArray());
	}

	private void Write(string eventName, params object[] values)
	{
		// Enums print as their member names, and a null value prints as an empty string.
		Debug.Log("Analytics: " + eventName + " " + string.Join(" ", Array.ConvertAll(values, v => Convert.ToString(v))));
	}
}

/// <summary>
/// The first-time-user steps tracked by number
/// </summary>
public enum FTUE_STEP
{
	/// <summary>
	/// The numbers skip 3. TrackFtueStep takes an int, so callers cast these values to it.
	/// </summary>
	PRESSED_PLAY_TUTORIAL = 1,
	DISABLED_START_TUTORIAL = 2,
	PRESSED_5IN1_BUTTON = 4,
	PRESSED_PLAY_BUTTON = 5
}
