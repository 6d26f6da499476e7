/*
 * Gives other code access to the hooking step's four components on this GameObject. Each is
 * fetched lazily with GetComponent and cached after the first successful call. When data arrives
 * from casting, the fish multiplier is copied into the parameters.
 */
using UnityEngine;

///<summary>
/// Mono behaviour of the Hooking State
///</summary>

public class HookingMiniGame : AbstractMiniGame
{
	//Attributes
	protected HookingController 	hookingController;
	protected HookingParameters 	hookingParameters;
	protected HookingVisualSetUp	hookingVisualSetUp;
	protected HookingUIController	hookingUIController;
	
	//Properties
	public HookingController Controller{
		get{
			// A null result is not cached, so GetComponent is retried on every access until the
			// component exists.
			if(hookingController == null){
				hookingController = GetComponent<HookingController>();
			}
			return hookingController;
		}
	}
	
	public HookingParameters Parameters
	{
		get{
			if(hookingParameters == null){
				hookingParameters = GetComponent<HookingParameters>();
			}
			return hookingParameters;
		}
	}
	
	public HookingVisualSetUp VisualSetUp{
		get{
			if (hookingVisualSetUp == null){
				hookingVisualSetUp = GetComponent<HookingVisualSetUp>();
			}
			return hookingVisualSetUp;
		}
	}
	
	public HookingUIController UIController{
		get{
			if(hookingUIController == null){
				hookingUIController = GetComponent<HookingUIController>();
			}
			return hookingUIController;
		}
	}
	

	/// <summary>
	/// Only data sent from the casting step updates fishMultiplier; data from other steps gets just
	/// the base handling.
	/// </summary>
	public override void ReceiveData (LevelController2.GameStep from, CommonReferences references)
	{
		base.ReceiveData(from, references);

		if (from == LevelController2.GameStep.Casting) {
			Parameters.fishMultiplier = references.fishMultiplier;
		}
	}
}
