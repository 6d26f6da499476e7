/*
 * Routes hooking button presses to the controller. Holding call attention starts the hook moving
 * with the reel sound, and releasing stops both; _push presses do nothing.
 */
using UnityEngine;


public class HookingUIController : AbstractMGUIController
{
	public enum HookingButtonsUI
	{
		_callAntentioon,
		_push
	}


	// Use this for initialization
	void Start()
	{
		
	}
	
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	
	public void OnPress(bool isPressed, HookingButtonsUI _button)
	{
		switch (_button)
		{
		case HookingButtonsUI._callAntentioon:
			CallAttentionButton(isPressed);
			break;
		case HookingButtonsUI._push:
			break;
		}
	}
	
	
	
	void CallAttentionButton(bool isPressed)
	{
		if (isPressed) {
			LevelController2.Instance.hookingScreen.Controller.CallAttention();
		} else {
			LevelController2.Instance.hookingScreen.Controller.StopCallAttention();
		}
		
		if (isPressed) {
			AudioManager.Instance.PlayAudioReel2();
		}
		else {
			AudioManager.Instance.StopAudioReel2();
		}
		
		
		
		
		
		// On press, the hooking button scales to 0.8 over 0.4 s with a one-shot tween, skipped
		// when its x scale is already exactly 0.8.
		if (isPressed) { //Bouncing
			if(LevelController2.Instance.hookingScreen.Parameters.hookingButton.transform.localScale.x != 0.8f){
				TweenScale.Begin(LevelController2.Instance.hookingScreen.Parameters.hookingButton,0.4f,new Vector3(0.8f,0.8f,1f)).style = UITweener.Style.Once;
			}
		}
	}
	
	
	/// <summary>
	/// No per-step set-up here; the three lifecycle overrides are empty.
	/// </summary>
	public override void InitController()
	{
	}
	
	
	public override void Launch(LevelController2.GameStep lastState)
	{
	}
	
	
	public override void Stop(LevelController2.GameStep nextState)
	{
	}
}
