/*
 * Manages the hooking step's tries counter and fish markers. Launch zeroes the counter and adds
 * three tries. Each reduceTriesByOne decrements it and, at zero, ends the run as lost before
 * raising onZeroTriesEvent. getHeight maps the controller's distance onto the hook height curve,
 * and the info-fish methods toggle a fish's optional exclamation marker.
 */
using UnityEngine;

///<summary>
/// Visual prefabs for hooking State
///</summary>


public class HookingVisualSetUp : AbstractMGVisualSetUp
{

	public delegate void OnZeroTriesEventHandler(); //Monetization events
	/// <summary>
	/// Raised after LoseMiniGameByZeroTries once tries reach zero; nothing happens when it has no
	/// subscribers.
	/// </summary>
	public event OnZeroTriesEventHandler onZeroTriesEvent;

	HookingParameters hookingParameters;

	TriesComponentIndicator scriptTries;
	InfoComponentIndicator scriptInfo;

	public AnimationCurve hookHeightCurve;

	/// <summary>
	/// The distance divided by 100 feeds the curve, so 0..100 m maps to 0..1; 50 m evaluates it at
	/// 0.5.
	/// </summary>
	public float getHeight(){
		return hookHeightCurve.Evaluate (LevelController2.Instance.hookingScreen.Controller.getDistance () / 100f);
	}

	/// <summary>
	/// Must run before Launch, which uses scriptTries.
	/// </summary>
	public override void InitController()
	{
		hookingParameters = LevelController2.Instance.hookingScreen.Parameters;
		scriptTries = hookingParameters.hookingTriesIndicator.GetComponent<TriesComponentIndicator> ();
	}
	
	
	public override void Launch(LevelController2.GameStep lastState)
	{
		InitTries ();
		AddTries(3);
		showTriesIndicatorWithValue (scriptTries.GetCurrentTries(),true);
	}
	
	
	public override void Stop(LevelController2.GameStep nextState)
	{
	}
	
	
	public void showTriesIndicatorWithValue(int attemps, bool isInMission)
	{
		hookingParameters.hookingTriesIndicator.SetActive (true);
		scriptTries.setCurrentTries (attemps,isInMission);
	}

	public int GetCurrentTries()
	{
		return scriptTries.GetCurrentTries ();
	}

	public void InitTries() {
		scriptTries.setCurrentTries (0, false);
	}

	public void AddTries(int tries) {
		scriptTries.AddTries (tries);
	}


	public void reduceTriesIndicator(int attemps, bool isInMission)
	{
		scriptTries.setCurrentTries (attemps,isInMission);
	}
	
	public void reduceTriesByOne(){
		scriptTries.subtractCurrentTries ();
		Singleton <AnalyticsManager>.Instance.currentMissionCatchTimes++;
		// The check follows the decrement, so the call that takes tries from 1 to 0 is the one
		// that loses the run.
		if(GetCurrentTries() == 0){
			LevelController2.Instance.hookingScreen.Controller.LoseMiniGameByZeroTries();
			if (onZeroTriesEvent != null)
			{
				onZeroTriesEvent();
			}
		}
	}

	
	public void hideTriesIndicator()
	{
		TweenAlpha.Begin (hookingParameters.hookingTriesIndicator, 0.3f, 0);
	}
	
	/// <summary>
	/// Fish without an exclamation object are skipped.
	/// </summary>
	public void showInfoFish(BasicFish basicFish)
	{
		if (basicFish.exclamation != null) {
			basicFish.exclamation.SetActive (true);
		}
	}
	
	
	public void hideInfoFish(BasicFish basicFish)
	{
		if (basicFish.exclamation != null) {
			basicFish.exclamation.SetActive(false);
		}
	}
}
