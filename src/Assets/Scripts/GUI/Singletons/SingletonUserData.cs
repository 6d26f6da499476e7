using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The player's profile: money, lives, stars, progress, equipment, settings, sonar time and dates.
/// Everything is kept in PlayerPrefs; the delegate is raised whenever money, lives or stars change.
/// </summary>
public class SingletonUserData : Singleton<SingletonUserData>
{
	public const int MAXLIVES = 10;
	public const float secondsToRefillLife = 60 * 10;

	public const int refillLivesPrice = 5;

	private const int defaultFreeMoney = 500;
	private const int defaultPremiumMoney = 5;
	private const string refillDateFormat = "HHmmss ddMMyyyy";

	public delegate void SingletonUserDataDelegate();
	public SingletonUserDataDelegate singletonUserDataDelegate;

	public bool starttiming { get; set; }

	protected SingletonUserData() { }

	#region Progress

	public int currentTutorialStep
	{
		get { return PlayerPrefs.GetInt("TutorialStep", 0); }
		set { SaveInt("TutorialStep", value); }
	}

	public bool showTutorial
	{
		get { return PlayerPrefs.GetInt("ShowTutorial", 1) == 1; }
	}

	public void toogleTutorial()
	{
		SaveInt("ShowTutorial", showTutorial ? 0 : 1);
	}

	public bool IsTutorialFinished()
	{
		return currentTutorialStep >= 200;
	}

	public int currentMissionProgress
	{
		get { return PlayerPrefs.GetInt("MissionProgress", 0); }
	}

	/// <summary>
	/// A mission was completed: the next one opens when it was the last one open
	/// </summary>
	public void addCurrentMission(Mission mission)
	{
		if (mission.MissionIndex != currentMissionProgress)
			return;

		SaveInt("MissionProgress", currentMissionProgress + 1);

		MissionManager missionManager = Singleton<MissionManager>.Instance;
		if (missionManager.MissionsLoaded && currentMissionProgress < missionManager.totalOfMissions)
			missionManager.SetCurrentMission(currentMissionProgress);
	}

	public void AddMissionAttempt(string attemptName)
	{
		SaveInt("Attempts-" + attemptName, PlayerPrefs.GetInt("Attempts-" + attemptName, 0) + 1);
	}

	public int currentStars
	{
		get { return PlayerPrefs.GetInt("Stars", 0); }
	}

	public void addStars(int stars)
	{
		SaveInt("Stars", currentStars + stars);
		NotifyChange();
	}

	public int starsRewardMission
	{
		get { return PlayerPrefs.GetInt("StarsRewardMission", 0); }
		set { SaveInt("StarsRewardMission", value); }
	}

	public int starsToUnlockAmazon
	{
		get { return 6; }
	}

	public float amountKgs
	{
		get { return PlayerPrefs.GetFloat("AmountKgs", 0f); }
		set { PlayerPrefs.SetFloat("AmountKgs", value); PlayerPrefs.Save(); }
	}

	#endregion

	#region Equipment

	public int currentSetEquipped
	{
		get { return PlayerPrefs.GetInt("SetEquipped", 0); }
		set { SaveInt("SetEquipped", value); }
	}

	public int bestSetBought
	{
		get { return PlayerPrefs.GetInt("BestSetBought", 0); }
		set { SaveInt("BestSetBought", value); }
	}

	public float sonarMAXCapacity
	{
		get { return 60f; }
	}

	public float SonarRemainingTime
	{
		get { return PlayerPrefs.GetFloat("sonarRemainingTime", sonarMAXCapacity); }
		set { PlayerPrefs.SetFloat("sonarRemainingTime", value); }
	}

	public void savePlayerPrefsData()
	{
		PlayerPrefs.Save();
	}

	#endregion

	#region Money

	public int currentFreeMoney
	{
		get { return PlayerPrefs.GetInt("FreeMoney", defaultFreeMoney); }
	}

	public int currentPremiumMoney
	{
		get { return PlayerPrefs.GetInt("PremiumMoney", defaultPremiumMoney); }
	}

	/// <summary>
	/// Adds bills; a negative amount spends them
	/// </summary>
	public void addFreeMoney(int amount, string reason, bool flag = false)
	{
		Debug.Log("Bills " + amount + ": " + reason);
		SaveInt("FreeMoney", currentFreeMoney + amount);
		NotifyChange();
	}

	/// <summary>
	/// Adds gold; a negative amount spends it
	/// </summary>
	public void addPremiumMoney(int amount, string reason, bool flag = false)
	{
		Debug.Log("Gold " + amount + ": " + reason);
		SaveInt("PremiumMoney", currentPremiumMoney + amount);
		NotifyChange();
	}

	#endregion

	#region Lives

	public int currentLives
	{
		get { return PlayerPrefs.GetInt("Lives", MAXLIVES); }
		set
		{
			SaveInt("Lives", Mathf.Clamp(value, 0, MAXLIVES));
			SaveRefillDate();
			NotifyChange();
			if (currentLives < MAXLIVES)
				Singleton<SingletonAlertsManager>.Instance.CreateTimerLives();
		}
	}

	/// <summary>
	/// Adds (or spends, when negative) lives; false when the lives would go below 0 (the player is offered
	/// a refill) or above the maximum
	/// </summary>
	public bool addLives(int delta)
	{
		int lives = currentLives + delta;
		if (lives < 0)
			showAlertNotEnoughLives();
		if (lives < 0 || lives > MAXLIVES)
			return false;

		currentLives = lives;
		return true;
	}

	public void refillLives()
	{
		currentLives = MAXLIVES;
	}

	/// <summary>
	/// Offers to refill the lives for gold, in the confirm popup of the top bar
	/// </summary>
	public void showAlertNotEnoughLives()
	{
		string text = string.Format(Localization.instance.Get("NotEnoughLives"), refillLivesPrice);
		WhiteBarAlert().showAlertConfirmComponent(ConfirmComponent.Type.Confirm, text);
	}

	/// <summary>
	/// The answer to the refill offer: yes refills the lives when there is gold enough
	/// </summary>
	public void HandleAlertDismissedFill(string buttonName)
	{
		if (buttonName != "confirmButtonYes")
			return;

		if (currentPremiumMoney < refillLivesPrice)
		{
			WhiteBarAlert().showAlertConfirmComponent(ConfirmComponent.Type.Inform, Localization.instance.Get("NotEnoughGold"));
			return;
		}

		addPremiumMoney(-refillLivesPrice, "Refill lives");
		refillLives();
	}

	private ConfirmComponent WhiteBarAlert()
	{
		return Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar.GetComponent<RedBarParentManager>().componentAlert;
	}

	/// <summary>
	/// When the lives will be full again, "HHmmss ddMMyyyy"
	/// </summary>
	public string lastRefillDate
	{
		get { return PlayerPrefs.GetString("LastRefillDate", string.Empty); }
	}

	private void SaveRefillDate()
	{
		DateTime full = DateTime.Now.AddSeconds((MAXLIVES - currentLives) * secondsToRefillLife);
		PlayerPrefs.SetString("LastRefillDate", full.ToString(refillDateFormat, CultureInfo.InvariantCulture));
		PlayerPrefs.Save();
	}

	#endregion

	#region Daily reward

	/// <summary>
	/// The day of the last daily reward, "dd-MM-yyyy"; null when never claimed
	/// </summary>
	public string lastDailyRewardDate
	{
		get
		{
			string date = PlayerPrefs.GetString("LastDailyRewardDate", string.Empty);
			return date.Length == 0 ? null : date;
		}
		set
		{
			PlayerPrefs.SetString("LastDailyRewardDate", value ?? string.Empty);
			PlayerPrefs.Save();
		}
	}

	public int lastDailyRewardIndex
	{
		get { return PlayerPrefs.GetInt("LastDailyRewardIndex", -1); }
		set { SaveInt("LastDailyRewardIndex", value); }
	}

	#endregion

	#region Settings

	public bool soundsEnabled
	{
		get { return PlayerPrefs.GetInt("SoundsEnabled", 1) == 1; }
		set { SaveInt("SoundsEnabled", value ? 1 : 0); }
	}

	public bool vibrationEnabled
	{
		get { return PlayerPrefs.GetInt("VibrationEnabled", 1) == 1; }
		set { SaveInt("VibrationEnabled", value ? 1 : 0); }
	}

	public bool EveryPlay
	{
		get { return PlayerPrefs.GetInt("EveryPlay", 0) == 1; }
		set { SaveInt("EveryPlay", value ? 1 : 0); }
	}

	public bool MetricSystemEnabled
	{
		get { return PlayerPrefs.GetInt("MetricSystemEnabled", 1) == 1; }
		set { SaveInt("MetricSystemEnabled", value ? 1 : 0); }
	}

	#endregion

	/// <summary>
	/// After the PlayerPrefs were deleted: every value is back to its default
	/// </summary>
	public void restoreFromDefaults()
	{
		PlayerPrefs.Save();
		NotifyChange();
	}

	private void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	private void NotifyChange()
	{
		if (singletonUserDataDelegate != null)
			singletonUserDataDelegate();
	}
}
