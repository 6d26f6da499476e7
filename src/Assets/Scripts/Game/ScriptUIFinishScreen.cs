/*
 * Runs the end-of-mission results panel: it builds the caught fish for display, works out stars
 * and bill rewards, and animates the stars, the stamp and the buttons in sequence. userDidFish
 * handles a catch and showFailed handles a loss; both fill the labels and set reallyFinalScore,
 * and showDataAboutFishCaptured then reveals the panel. Delayed Invoke calls chain the animations:
 * AnimateFishStamp runs after 1.3 s, and its AnimationStampSound credits the score to the user.
 * Star earnings are written back through MissionManager.SaveStars. Retry goes through BtnPressed
 * and restartGame, which destroys the displayed fish and hands control back to LevelController2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScriptUIFinishScreen : MonoBehaviour
{
	public GameObject gameObjectBarData;

	public GameObject gameObjectParentData;

	/// <summary>
	/// Title label whose text and colour changeStyleByResult switches between success and failure.
	/// </summary>
	public UILabel gameObjectLabelTitle;

	public UILabel gameObjectLabelInfo;

	public UILabel gameObjectLabelBillsFishSpecie;

	public UILabel gameObjectLabelMissionWeigth;

	public UILabel gameObjectLabelUserWeight;

	public UILabel gameObjectLabelMissionTime;

	public UILabel gameObjectLabelUserTime;

	public UILabel gameObjectLabelAmountStars;

	public UILabel gameObjectLabelScore;

	/// <summary>
	/// Badge sprite; changeStyleByResult picks its sprite name and AnimateFishStamp drops it in
	/// from ten times its size.
	/// </summary>
	public GameObject gameObjectFishStamp;

	public UILabel gameObjectFishStampLabel;

	public UILabel labelAmountStars;

	public GameObject gameobjectButtonRetry;

	public GameObject gameobjectButtonNext;

	public GameObject gameobjectButtonShare;

	public UISprite gameObjectLine1;

	public UISprite gameObjectLine2;

	/// <summary>
	/// Tint used for lines, labels and gradients when a mission or a single stat succeeds.
	/// </summary>
	public Color colorSuccess;

	/// <summary>
	/// Tint used when a mission or a single stat fails.
	/// </summary>
	public Color colorFailed;

	private string valueMoneyWon;

	private int valueMoneyWonInt;

	private Camera camera3d;

	private GameObject fishCapturedParent;

	private GameObject fishCapturedLastSon;

	private Camera fishCapturedCamera;

	private GameObject fishInstanciateObject;

	private GameObject fishingLineInstanciateObject;

	/// <summary>
	/// Only the stars earned for the first time in this catch; they drive the star animation and
	/// the count added to the user's total.
	/// </summary>
	private List<GameObject> starsSpritesToAnimate;

	public GameObject[] starObjects;

	/// <summary>
	/// Particle effects played one per animated star, in order, by animateParticleStars.
	/// </summary>
	public ParticleSystem[] particleSystemstarObjects;

	private BasicFish basicFish;

	public GameObject fishAdditionalInfo;

	public UILabel fishHeight;

	public UILabel fishWeight;

	/// <summary>
	/// Bills shown on the panel; they are credited to the user when AnimationStampSound fires.
	/// </summary>
	private int reallyFinalScore;

	/// <summary>
	/// Set when the star count is passed to EveryPlayController in fillMissionData, and cleared on
	/// restart.
	/// </summary>
	private bool starWaitingEveryPlay;

	/// <summary>
	/// Blocks repeated TryAgain presses until restartGame runs and clears it.
	/// </summary>
	private bool buttonPushed;

	/// <summary>
	/// Position of the next particle system to play; AnimationStars resets it to 0.
	/// </summary>
	private int indexParticleSystem;

	/// <summary>
	/// Chooses which of the three star sounds plays next; userDidFish resets it to 0.
	/// </summary>
	private int countAnimationSound;

	/// <summary>
	/// Share of MaxBillReward paid on a wrong fish or a None failure, rounded up; for example 100
	/// gives 10.
	/// </summary>
	private float percentageOnLose = 0.1f;

	private void Awake()
	{
		this.valueMoneyWon = null;
		this.lookForCameraFaked();
	}

	/// <summary>
	/// Finds the catch display objects once and caches them. GameObject.Find only returns active
	/// objects, and instanciateFishObject later deactivates fishCapturedParent, so caching here
	/// lets later calls skip the search.
	/// </summary>
	private void lookForElements()
	{
		if (this.fishCapturedParent != null)
		{
			return;
		}
		this.fishCapturedParent = GameObject.Find("FishCaptureObject");
		this.fishCapturedLastSon = GameObject.Find("GameObjectVueltas");
		this.fishCapturedCamera = GameObject.Find("CameraFishCaptured").GetComponent<Camera>();
	}

	private void Start()
	{
		// Shows the stars already saved for the selected mission. The loop reads starsFromMission
		// by the length of starObjects, so the saved array must be at least that long.
		bool[] starsFromMission = Singleton<MissionManager>.Instance.GetStarsFromMission(Singleton<MissionManager>.Instance.SelectedMission.MissionIndex);
		int starIndex = 0;
		for (int i = 0; i < this.starObjects.Length; i++)
		{
			this.starObjects[i].SetActive(starsFromMission[starIndex]);
			starIndex++;
		}
		// Device-specific layout offsets for the data bar, the info label and the stamp.
		if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad())
		{
			this.gameObjectBarData.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
			this.gameObjectBarData.transform.localPosition = new Vector3(-17f, 107f, 1f);
			this.gameObjectLabelInfo.gameObject.transform.localPosition = new Vector3(-128f, -150f, 1f);
			this.gameObjectFishStamp.transform.localPosition = new Vector3(-173f, -130f, 1f);
		}
		else if (Singleton<ScriptUIAnimationsSingleton>.Instance.isObseletIPhone())
		{
			this.gameObjectLabelInfo.gameObject.transform.localPosition = new Vector3(-104.74f, -146.5f, 1f);
			this.gameObjectFishStamp.transform.localPosition = new Vector3(-186f, -108f, 1f);
		}
	}

	private void Update()
	{
	}

	public void BeginScreen()
	{
		Debug.Log("BeginScreen FINISHSCREEN");
	}

	/// <summary>
	/// Reveals the panel after a result has been filled in. It reactivates the fish hidden by
	/// instanciateFishObject and freezes the fish by disabling BasicFish. The shared line renderer
	/// is reattached to the fish in local space, as a 4-unit segment along z.
	/// </summary>
	public void showDataAboutFishCaptured()
	{
		if (this.fishCapturedParent != null)
		{
			this.fishCapturedParent.SetActive(true);
			if (this.fishInstanciateObject != null)
			{
				BasicFish fish = this.fishInstanciateObject.GetComponent<BasicFish>();
				fish.animator.Play("StartFinishScreen");
				fish.enabled = false;
				LineRendererController.Instance.myTransform.parent = fish.myTransform;
				LineRendererController.Instance.myTransform.localPosition = Vector3.zero;
				LineRendererController.Instance.myTransform.localRotation = Quaternion.identity;
				LineRendererController.Instance.SetWorldSpace(false);
				LineRendererController.Instance.SetPoint(0, Vector3.zero);
				LineRendererController.Instance.SetPoint(1, new Vector3(0f, 0f, 4f));
				LineRendererController.Instance.SetWidth(0.02f, 0.02f);
			}
			this.fishCapturedLastSon.transform.parent.GetComponent<ForceApplyToFish>().startDragging = true;
		}
		// Snaps the panel to transparent, fades it in over 0.3 s, and slides the data block from y
		// -441 to -50 after a 0.2 s delay.
		TweenAlpha.Begin(base.gameObject, 0f, 0f);
		TweenAlpha.Begin(base.gameObject, 0.3f, 1f);
		this.gameObjectParentData.transform.localPosition = new Vector3(134f, -441f, 0f);
		TweenPosition tweenPosition = TweenPosition.Begin(this.gameObjectParentData, 0.4f, new Vector3(134f, -50f, 0f));
		tweenPosition.method = UITweener.Method.EaseOut;
		tweenPosition.delay = 0.2f;
		// Hides the stamp and the extra fish info so that AnimateFishStamp can bring them in 1.3 s
		// later.
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.gameObjectFishStamp, 0f, 0f);
		tweenAlpha.delay = 0f;
		TweenAlpha.Begin(this.fishAdditionalInfo, 0f, 0f);
		base.Invoke("AnimateFishStamp", 1.3f);
	}

	/// <summary>
	/// Result path for a landed fish. The order matters: lookForElements must cache the display
	/// objects before instanciateFishObject parents the fish under them, and basicFish must exist
	/// before its name and weight are read.
	/// </summary>
	public void userDidFish(string fishInfo, bool isDesiredFish, float bonus)
	{
		Singleton<AnalyticsManager>.Instance.TrackGameplayMoment(AnalyticsManager.GameplayMoment.Caught);
		Singleton<SingletonTutorialManager>.Instance.dismissable = true;
		Singleton<SingletonTutorialManager>.Instance.DismissTutorial(false);
		Singleton<SocialManager>.Instance.ReportFirstCatchAchievement();
		this.lookForElements();
		this.instanciateFishObject();
		// fillMissionData runs before the stars are updated, so the count it sends to EveryPlay
		// reflects only the stars held before this catch.
		this.fillMissionData();
		if (this.starsSpritesToAnimate == null)
		{
			this.starsSpritesToAnimate = new List<GameObject>();
		}
		this.starsSpritesToAnimate.Clear();
		bool[] starsFromMission = Singleton<MissionManager>.Instance.GetStarsFromMission(Singleton<MissionManager>.Instance.SelectedMission.MissionIndex);
		// Sets the overall tint first; the weight and time labels are then re-tinted one by one
		// below.
		this.changeStyleByResult(isDesiredFish);
		Mission selectedMission = Singleton<MissionManager>.Instance.SelectedMission;
		this.gameObjectLabelInfo.text = Localization.instance.Get(this.basicFish.NameFish.Replace(" ", string.Empty));
		// Base reward is 55% of MaxBillReward, rounded up; for example 100 gives 55.
		float fishBills = selectedMission.MaxBillReward * 0.55f;
		fishBills = Mathf.CeilToInt(fishBills);
		float score = 0f;
		float bonusPercent = 0f;
		// The caught weight is added to the user's running total whether or not the fish was the
		// target.
		Singleton<SingletonUserData>.Instance.amountKgs += this.basicFish.WeightFish;
		if (isDesiredFish)
		{
			Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.MissionCompleted);
			if (isDesiredFish)
			{
				// The completion star is awarded only the first time. Outside the tutorial the
				// catch is saved to the pictorial; in the tutorial SetLureEquip is called instead.
				if (!starsFromMission[0])
				{
					this.starsSpritesToAnimate.Add(this.starObjects[0]);
					bonusPercent += 15f;
					if (!Singleton<MissionManager>.Instance.SelectedMission.isTutorial)
					{
						PictorialController.Instance.SetFish(this.basicFish.NameFish, UIController.Instance.finalSeconds, this.basicFish.WidthFish, this.basicFish.WeightFish);
						PictorialController.Instance.SavePictorial();
					}
					else
					{
						Singleton<LuresManager>.Instance.SetLureEquip(7, 0);
					}
				}
				Singleton<SingletonUserData>.Instance.addCurrentMission(selectedMission);
				starsFromMission[0] = true;
			}
			this.gameObjectFishStampLabel.text = Localization.instance.Get("WELL DONE");
			this.fishWeight.text = Utils.GetWeightKgString(this.basicFish.WeightFish);
			this.fishHeight.text = Utils.GetSizeCmsString(this.basicFish.WidthFish);
			// Weight star: it is added to the animation and the bonus only if not already held.
			// The label tint shows whether this catch met TargetWeight.
			if (starsFromMission[0])
			{
				if (this.basicFish.WeightFish >= Singleton<MissionManager>.Instance.SelectedMission.TargetWeight)
				{
					if (!starsFromMission[1])
					{
						this.starsSpritesToAnimate.Add(this.starObjects[1]);
						bonusPercent += 15f;
					}
					starsFromMission[1] = true;
					this.gameObjectLabelUserWeight.gradientBottom = this.colorSuccess;
				}
				else
				{
					this.gameObjectLabelUserWeight.gradientBottom = this.colorFailed;
				}
			}
			else if (this.basicFish.WeightFish >= Singleton<MissionManager>.Instance.SelectedMission.TargetWeight)
			{
				this.gameObjectLabelUserWeight.gradientBottom = this.colorSuccess;
			}
			else
			{
				this.gameObjectLabelUserWeight.gradientBottom = this.colorFailed;
			}
			// Time star: it needs the weight star and a catch at or above TargetWeight.
			// finalSeconds must also be within MinutesPerMission times 60; for example 2.5 minutes
			// allows 150 s.
			if (starsFromMission[1] && this.basicFish.WeightFish >= Singleton<MissionManager>.Instance.SelectedMission.TargetWeight)
			{
				int finalSeconds = UIController.Instance.finalSeconds;
				if (finalSeconds <= Singleton<MissionManager>.Instance.SelectedMission.MinutesPerMission * 60f)
				{
					if (!starsFromMission[2])
					{
						this.starsSpritesToAnimate.Add(this.starObjects[2]);
						bonusPercent += 15f;
					}
					starsFromMission[2] = true;
					this.gameObjectLabelUserTime.gradientBottom = this.colorSuccess;
				}
				else
				{
					this.gameObjectLabelUserTime.gradientBottom = this.colorFailed;
				}
			}
			else
			{
				int finalSeconds = UIController.Instance.finalSeconds;
				this.gameObjectLabelUserTime.gradientBottom = ((finalSeconds <= Singleton<MissionManager>.Instance.SelectedMission.MinutesPerMission * 60f) ? this.colorSuccess : this.colorFailed);
			}
			// Persists the star flags updated in starsFromMission above.
			Singleton<MissionManager>.Instance.SaveStars();
			int count = this.starsSpritesToAnimate.Count;
			this.gameObjectLabelBillsFishSpecie.text = fishBills.ToString();
			this.gameObjectLabelUserWeight.text = Utils.GetWeightKgString(this.basicFish.WeightFish);
			// Formats the elapsed time as mm:ss; for example 125 s gives minutes 2 and seconds 5,
			// shown as "02:05".
			int userSeconds = UIController.Instance.finalSeconds;
			int minutes = Mathf.FloorToInt(userSeconds / 60f);
			int seconds = userSeconds - minutes * 60;
			this.gameObjectLabelUserTime.text = minutes.ToString("D2") + ":" + seconds.ToString("D2");
			Debug.Log("MULTIPLIER " + bonusPercent);
			// Each newly earned star adds 15% of MaxBillReward, rounded down. With MaxBillReward
			// 100 and three new stars, the bonus is 45 and the score is 45 + 55 = 100.
			this.gameObjectLabelAmountStars.text = Mathf.FloorToInt(selectedMission.MaxBillReward * (bonusPercent / 100f)).ToString();
			score = Mathf.FloorToInt(selectedMission.MaxBillReward * (bonusPercent / 100f)) + Mathf.CeilToInt(fishBills);
			this.gameObjectLabelScore.text = score.ToString();
			this.reallyFinalScore = Mathf.FloorToInt(score);
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Completed, string.Empty, count, this.reallyFinalScore);
		}
		else
		{
			// Wrong fish: 10% of MaxBillReward, rounded up, and the stat labels show "-".
			score = selectedMission.MaxBillReward * this.percentageOnLose;
			this.reallyFinalScore = Mathf.CeilToInt(score);
			this.gameObjectLabelScore.text = this.reallyFinalScore.ToString();
			this.gameObjectLabelBillsFishSpecie.text = "-";
			this.gameObjectLabelUserWeight.text = "-";
			this.gameObjectLabelUserTime.text = "-";
			this.gameObjectLabelAmountStars.text = "-";
			this.gameObjectFishStampLabel.text = Localization.instance.Get("WRONG FISH");
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Failed, "FAILFISH", 0, this.reallyFinalScore);
		}
		// Re-applies star visibility with the flags updated by this catch.
		int starIndex = 0;
		for (int i = 0; i < this.starObjects.Length; i++)
		{
			this.starObjects[i].SetActive(starsFromMission[starIndex]);
			starIndex++;
		}
		Debug.Log("Stars to animate " + this.starsSpritesToAnimate.Count);
		// Only newly earned stars are added to the user's total and animated.
		Singleton<SingletonUserData>.Instance.addStars(this.starsSpritesToAnimate.Count);
		foreach (GameObject star in this.starsSpritesToAnimate)
		{
			// New stars start invisible at ten times their size so that AnimationStars can fade
			// and shrink them into place.
			TweenScale.Begin(star, 0f, new Vector3(10f, 10f, 1f));
			TweenAlpha.Begin(star, 0f, 0f);
		}
		this.labelAmountStars.text = "x" + this.starsSpritesToAnimate.Count;
		this.countAnimationSound = 0;
		base.Invoke("AnimationStars", 1.4f);
		Singleton<SingletonUserData>.Instance.currentTutorialStep = 200;
	}

	private float calculateScoreTime()
	{
		return 75f;
	}

	/// <summary>
	/// Builds the display fish from the ending screen's selected fish. If the named prefab is
	/// missing it falls back to the "Tucunare" asset in the "Fishes" bundle. It copies width,
	/// weight and weight category, scales the fish to real size, and enforces a minimum scale of
	/// 2.4.
	/// </summary>
	private void instanciateFishObject()
	{
		EndingParameters parameters = LevelController2.Instance.endingScreen.Parameters;
		string nameFish = parameters.selectedFish.NameFish;
		GameObject original = FishController.Instance.LoadFish(nameFish);
		GameObject fishObject;
		if (original != null)
		{
			fishObject = UnityEngine.Object.Instantiate(original);
		}
		else
		{
			fishObject = (UnityEngine.Object.Instantiate(LoadedBundles.GetAsset("Fishes").LoadAsset("Tucunare", typeof(GameObject))) as GameObject);
		}
		GameObject fishingLineObject = UnityEngine.Object.Instantiate(Resources.Load("Game Prefabs/FishingLineFinishScreen", typeof(GameObject))) as GameObject;
		this.fishingLineInstanciateObject = fishingLineObject;
		this.basicFish = fishObject.GetComponent<BasicFish>();
		this.basicFish.NameFish = nameFish;
		this.basicFish.AdjustDataFishAttrezo(parameters.selectedFish.weightCategory);
		this.basicFish.WidthFish = parameters.selectedFish.WidthFish;
		this.basicFish.WeightFish = parameters.selectedFish.WeightFish;
		this.basicFish.AdjustScaleFishToRealSize();
		if (this.basicFish.myTransform.localScale.x < 2.4f)
		{
			this.basicFish.myTransform.localScale = Utils.getVector3XYZ(2.4f);
		}
		this.basicFish.animator.speed = 1f;
		if (fishObject == null)
		{
			Debug.Log("Fish a null" + nameFish);
		}
		this.fishInstanciateObject = fishObject;
		// Puts the whole fish hierarchy on the 3DGui layer, not just the root.
		int newLayer = LayerMask.NameToLayer("3DGui");
		this.fishInstanciateObject.layer = newLayer;
		this.SetLayerRecursively(this.fishInstanciateObject, newLayer);
		// Attaches the fish to the first grandchild of the fishing line prefab, then attaches the
		// line under fishCapturedLastSon.
		this.basicFish.myTransform.parent = fishingLineObject.transform.GetChild(0).GetChild(0);
		this.basicFish.myTransform.localPosition = Vector3.zero;
		this.basicFish.myTransform.localRotation = Quaternion.Euler(274.2f, 173.7f, 265f);
		fishingLineObject.transform.parent = this.fishCapturedLastSon.transform;
		fishingLineObject.transform.localPosition = Vector3.zero;
		// Kept hidden until showDataAboutFishCaptured reactivates it.
		this.fishCapturedParent.SetActive(false);
	}

	/// <summary>
	/// Result path when no fish is landed. No fish object is created here, so
	/// showDataAboutFishCaptured only reactivates the display root.
	/// </summary>
	public void showFailed(ScriptUIFinishScreen.FailedStatus status)
	{
		Singleton<SingletonTutorialManager>.Instance.DismissTutorial(false);
		UIController.Instance.PauseGUI.SetActive(false);
		UIController.Instance.CastingMetres.SetActive(false);
		this.lookForElements();
		this.changeStyleByResult(false);
		// The default message covers every status except a broken line. RolledUp and ZeroTries
		// then replace it with their own text.
		this.gameObjectLabelInfo.text = ((status != ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine) ? Localization.instance.Get("Fish went away, Pay attention and increase tension in reeling!") : Localization.instance.Get("You broke the string. Be careful with the tension!"));
		// Analytics events are sent for ZeroTries, a broken line and a fish that went away;
		// RolledUp and None send none.
		if (status == ScriptUIFinishScreen.FailedStatus.FailedRolledUp)
		{
			this.gameObjectLabelInfo.text = Localization.instance.Get("Throw your rod further to have more chance to catch a fish");
		}
		else if (status == ScriptUIFinishScreen.FailedStatus.ZeroTries)
		{
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Failed, "BAR", 0, 0);
			this.gameObjectLabelInfo.text = Localization.instance.Get("You lost all attempts");
		}
		else if (status == ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine)
		{
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Failed, "FISHINGLINE", 0, 0);
		}
		else if (status == ScriptUIFinishScreen.FailedStatus.FailedStatusFishGoAway)
		{
			Singleton<AnalyticsManager>.Instance.TrackMissionEvent(AnalyticsManager.MissionMoment.Failed, "FISHGOAWAY", 0, 0);
		}
		Mission selectedMission = Singleton<MissionManager>.Instance.SelectedMission;
		// Starts from the 10% consolation, rounded up. Every named failure status resets it to 0,
		// so only None keeps it.
		float score = Mathf.CeilToInt(selectedMission.MaxBillReward * this.percentageOnLose);
		switch (status)
		{
		case ScriptUIFinishScreen.FailedStatus.FailedStatusBrokenLine:
		case ScriptUIFinishScreen.FailedStatus.FailedRolledUp:
		case ScriptUIFinishScreen.FailedStatus.ZeroTries:
		case ScriptUIFinishScreen.FailedStatus.FailedStatusFishGoAway:
			score = 0f;
			break;
		}
		this.fillMissionData();
		this.gameObjectLabelBillsFishSpecie.text = "-";
		this.gameObjectLabelUserWeight.text = "-";
		this.gameObjectLabelUserTime.text = "-";
		this.gameObjectLabelAmountStars.text = "-";
		this.gameObjectLabelScore.text = score.ToString();
		this.fishCapturedParent.SetActive(false);
		this.gameObjectFishStampLabel.text = Localization.instance.Get("NO FISH");
		this.reallyFinalScore = (int)score;
		this.labelAmountStars.text = "x0";
	}

	/// <summary>
	/// Fills the mission's target weight and time limit, formatted like the user time; for example
	/// 2.5 minutes gives 150 s, shown as "02:30".
	/// </summary>
	private void fillMissionData()
	{
		Mission selectedMission = Singleton<MissionManager>.Instance.SelectedMission;
		string weightKgString = Utils.GetWeightKgString(selectedMission.TargetWeight);
		int missionSeconds = (int)(selectedMission.MinutesPerMission * 60f);
		int minutes = Mathf.FloorToInt(missionSeconds / 60f);
		int seconds = missionSeconds - minutes * 60;
		string missionTime = minutes.ToString("D2") + ":" + seconds.ToString("D2");
		this.gameObjectLabelMissionWeigth.text = weightKgString;
		this.gameObjectLabelMissionTime.text = missionTime;
		Debug.Log("fillMissionData ");
		// Both buttons are hidden, then fade in over 0.5 s after a 1.3 s delay. Retry is disabled
		// outright while the tutorial is unfinished.
		TweenAlpha.Begin(this.gameobjectButtonRetry, 0f, 0f);
		TweenAlpha.Begin(this.gameobjectButtonNext, 0f, 0f);
		if (Singleton<SingletonUserData>.Instance.IsTutorialFinished())
		{
			TweenAlpha tweenAlpha = TweenAlpha.Begin(this.gameobjectButtonRetry, 0.5f, 1f);
			tweenAlpha.delay = 1.3f;
		}
		else
		{
			this.gameobjectButtonRetry.SetActive(false);
		}
		TweenAlpha nextButtonTween = TweenAlpha.Begin(this.gameobjectButtonNext, 0.5f, 1f);
		nextButtonTween.delay = 1.3f;
		// Counts the stars held for the mission so that EveryPlay can record them.
		bool[] starsFromMission = Singleton<MissionManager>.Instance.GetStarsFromMission(Singleton<MissionManager>.Instance.SelectedMission.MissionIndex);
		int starsCount = 0;
		for (int i = 0; i < starsFromMission.Length; i++)
		{
			if (starsFromMission[i])
			{
				starsCount++;
			}
		}
		if (Singleton<SingletonUserData>.Instance.EveryPlay)
		{
			EveryPlayController.Instance.SetStars(starsCount);
			this.starWaitingEveryPlay = true;
		}
	}

	/// <summary>
	/// Applies the success or failure colours, title and badge sprite to the whole panel.
	/// userDidFish overrides the weight and time gradients afterwards.
	/// </summary>
	private void changeStyleByResult(bool value)
	{
		this.gameObjectLine1.color = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLine2.color = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLabelTitle.text = ((!value) ? Localization.Localize("MISSION FAILED!") : Localization.Localize("MISSION SUCCESS!"));
		this.gameObjectLabelTitle.color = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLabelScore.gradientBottom = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLabelBillsFishSpecie.gradientBottom = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLabelUserTime.gradientBottom = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLabelUserWeight.gradientBottom = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectLabelAmountStars.gradientBottom = ((!value) ? this.colorFailed : this.colorSuccess);
		this.gameObjectFishStamp.GetComponent<UISprite>().spriteName = ((!value) ? "red_badge" : "green_badge");
	}

	/// <summary>
	/// Caches the camera tagged MainCameraFaked; if several cameras have that tag, the last one
	/// found wins.
	/// </summary>
	private void lookForCameraFaked()
	{
		Camera[] allCameras = Camera.allCameras;
		for (int i = 0; i < allCameras.Length; i++)
		{
			Camera camera = allCameras[i];
			if (camera.tag == "MainCameraFaked")
			{
				this.camera3d = camera;
			}
		}
	}

	/// <summary>
	/// Shifts the 3D camera viewport according to the 2D camera aspect: 16:9 (1.7778 or 1.775)
	/// gives x -0.13, 3:2 gives 0.06 and 4:3 gives -0.09. Any other aspect keeps the current rect.
	/// </summary>
	private void managePositionsByAspectRatio()
	{
		Singleton<ScriptUIAnimationsSingleton>.Instance.lookForCamera2d();
		float aspect = Singleton<ScriptUIAnimationsSingleton>.Instance.camera2d.aspect;
		Rect rect = this.camera3d.rect;
		if (aspect == 1.77777779f || aspect == 1.775f)
		{
			rect.x = -0.13f;
		}
		else if (aspect == 1.5f)
		{
			rect.x = 0.06f;
		}
		else if (aspect == 1.33333337f)
		{
			rect.x = -0.09f;
		}
		this.camera3d.rect = rect;
	}

	public void EndScreen()
	{
	}

	/// <summary>
	/// Routes panel button names to their actions.
	/// </summary>
	public void BtnPressed(string buttonName)
	{
		if (buttonName == "MainMenu")
		{
			Singleton<AnalyticsManager>.Instance.TrackFtueMoment(AnalyticsManager.FtueMoment.PressMenu);
			Singleton<ScriptUIAnimationsSingleton>.Instance.showMenu = true;
			Application.LoadLevel("MenuScene");
		}
		else if (buttonName.Contains("TryAgain") && !this.buttonPushed && Singleton<SingletonUserData>.Instance.addLives(-1))
		{
			this.buttonPushed = true;
			base.Invoke("restartGame", 0.8f);
		}
		else if (buttonName == "ShareReplay")
		{
			Debug.Log("asdadasdasdas");
			EveryPlayController.Instance.PlayLastRecording();
		}
		else if (buttonName == "Gamecenter")
		{
			Singleton<SocialManager>.Instance.ShowTodayLeaderboard(SocialManager.LEADERBOARD_ID);
		}
		else if (buttonName == "Settings")
		{
			this.GoSettings();
		}
	}

	private void GoSettings()
	{
		Singleton<ScriptUIAnimationsSingleton>.Instance.showMenu = true;
		Application.LoadLevel("MenuScene");
	}

	/// <summary>
	/// Resets the timer to the full mission length and fades the panel out over 0.3 s, after which
	/// disableGameObject runs. It then removes the displayed fish, clears the guard flags and
	/// restarts the level.
	/// </summary>
	private void restartGame()
	{
		UIController.Instance.PauseGUI.SetActive(true);
		UIController.Instance.TimerObject.ResetTime();
		UIController.Instance.TimerObject.StartCoundownWithSeconds((int)(Singleton<MissionManager>.Instance.SelectedMission.MinutesPerMission * 60f));
		UIController.Instance.finalSeconds = 0;
		TweenAlpha tweenAlpha = TweenAlpha.Begin(base.gameObject, 0.3f, 0f);
		tweenAlpha.callWhenFinished = "disableGameObject";
		tweenAlpha.eventReceiver = base.gameObject;
		if (fishCapturedParent)
		{
			this.fishCapturedParent.SetActive(false);
		}
		this.removeFishInstanciate();
		this.starWaitingEveryPlay = false;
		this.buttonPushed = false;
		LevelController2.Instance.RestartGame();
	}

	private void disableGameObject()
	{
		this.gameobjectButtonShare.SetActive(false);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// The shared line renderer is detached before the fish is destroyed. After
	/// showDataAboutFishCaptured it is a child of the fish and would otherwise be destroyed with
	/// it.
	/// </summary>
	private void removeFishInstanciate()
	{
		if (this.fishInstanciateObject != null)
		{
			this.fishInstanciateObject.transform.parent = null;
			LineRendererController.Instance.myTransform.parent = null;
			UnityEngine.Object.Destroy(this.fishInstanciateObject);
			UnityEngine.Object.Destroy(this.fishingLineInstanciateObject);
			this.fishCapturedParent.SetActive(false);
			this.fishCapturedLastSon.transform.parent.GetComponent<ForceApplyToFish>().startDragging = false;
		}
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Depth-first walk that gives the object and every descendant the same layer.
	/// </summary>
	private void SetLayerRecursively(GameObject obj, int newLayer)
	{
		if (null == obj)
		{
			return;
		}
		obj.layer = newLayer;
		foreach (Transform child in obj.transform)
		{
			if (!(null == child))
			{
				this.SetLayerRecursively(child.gameObject, newLayer);
			}
		}
	}

	/// <summary>
	/// Plays the next star particle effect; it is invoked once per animated star, so the index
	/// follows the star order.
	/// </summary>
	private void animateParticleStars()
	{
		Debug.Log("Animating particles " + this.indexParticleSystem);
		this.particleSystemstarObjects[this.indexParticleSystem].Stop();
		this.particleSystemstarObjects[this.indexParticleSystem].Play();
		this.indexParticleSystem++;
	}

	/// <summary>
	/// Staggers each new star by 0.2 s. Star 0 scales after 0.2 s, fades after 0.3 s, plays its
	/// sound at 2.6 s and its particles at 3.0 s; star 1 uses 0.4, 0.5, 2.8 and 3.2.
	/// </summary>
	private void AnimationStars()
	{
		this.indexParticleSystem = 0;
		int starIndex = 0;
		using (List<GameObject>.Enumerator enumerator = this.starsSpritesToAnimate.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject star = enumerator.Current;
				TweenAlpha tweenAlpha = TweenAlpha.Begin(star, 0.3f, 1f);
				tweenAlpha.delay = 0.3f + starIndex * 0.2f;
				TweenScale tweenScale = TweenScale.Begin(star, 0.4f, Vector3.one);
				tweenScale.delay = 0.2f + starIndex * 0.2f;
				base.Invoke("AnimationStarSound", 2.6f + starIndex * 0.2f);
				base.Invoke("animateParticleStars", 3f + starIndex * 0.2f);
				starIndex++;
			}
		}
	}

	/// <summary>
	/// Plays star sounds one, two and three on successive calls; any call past the third plays
	/// nothing.
	/// </summary>
	private void AnimationStarSound()
	{
		switch (this.countAnimationSound)
		{
		case 0:
			AudioManager.Instance.PlayStarOne();
			break;
		case 1:
			AudioManager.Instance.PlayStarTwo();
			break;
		case 2:
			AudioManager.Instance.PlayStarThree();
			break;
		}
		this.countAnimationSound++;
	}

	/// <summary>
	/// Credits reallyFinalScore to the user at the moment the stamp lands, so the payout happens
	/// once per AnimateFishStamp run.
	/// </summary>
	private void AnimationStampSound()
	{
		Singleton<SingletonUserData>.Instance.addFreeMoney(this.reallyFinalScore, this.reallyFinalScore + "for finish mission", false);
		Debug.Log("Play AnimationStampSound ");
		AudioManager.Instance.PlayStamp();
	}

	/// <summary>
	/// Resets the stamp to invisible at ten times its size, then shrinks it back over 0.4 s from 1
	/// s and fades it in from 1.2 s. The extra fish info fades in at 1.5 s only when the stamp text
	/// is neither the wrong-fish nor the no-fish message, that is, only after a successful catch.
	/// </summary>
	private void AnimateFishStamp()
	{
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.gameObjectFishStamp, 0f, 0f);
		tweenAlpha.delay = 0f;
		TweenScale tweenScale = TweenScale.Begin(this.gameObjectFishStamp, 0f, new Vector3(10f, 10f, 10f));
		tweenScale.delay = 0f;
		TweenAlpha.Begin(this.fishAdditionalInfo, 0f, 0f);
		tweenAlpha = TweenAlpha.Begin(this.gameObjectFishStamp, 0.3f, 1f);
		tweenAlpha.delay = 1.2f;
		tweenScale = TweenScale.Begin(this.gameObjectFishStamp, 0.4f, Vector3.one);
		tweenScale.delay = 1f;
		if (!this.gameObjectFishStampLabel.text.Equals(Localization.instance.Get("WRONG FISH")) && !this.gameObjectFishStampLabel.text.Equals(Localization.instance.Get("NO FISH")))
		{
			TweenAlpha infoTween = TweenAlpha.Begin(this.fishAdditionalInfo, 0.3f, 1f);
			infoTween.delay = 1.5f;
		}
		Debug.Log("AnimationStampSound ");
		// Fires just after the scale tween ends at 1.4 s.
		base.Invoke("AnimationStampSound", 1.54f);
	}

	/// <summary>
	/// Values start at 1, so the named failures are 2 to 5. In showFailed, None is the only status
	/// that keeps the consolation reward.
	/// </summary>
	public enum FailedStatus
	{
		None = 1,
		FailedStatusBrokenLine,
		FailedStatusFishGoAway,
		FailedRolledUp,
		ZeroTries
	}
}
