/*
 * Gives the level access to the casting controller, parameters, visual setup and UI controller on
 * the same GameObject through cached lookups. SendDataTo passes data on to the base class
 * unchanged.
 */
using UnityEngine;

public class CastingMiniGame : AbstractMiniGame {

	protected CastingController castingController;
	public CastingController Controller {
		get {
			// The component is cached after the first lookup that finds one. If the component is
			// missing, every access repeats GetComponent and gets null.
			if (castingController == null) {
		 		castingController = this.GetComponent<CastingController>();
			}
			return castingController;
		}
	}

	protected CastingParameters castingParameters;
	public CastingParameters Parameters {
		get {
			if (castingParameters == null) {
		 		castingParameters = this.GetComponent<CastingParameters>();
			}
			return castingParameters;
		}
	}

	protected CastingVisualSetUp castingVisualSetUp;
	public CastingVisualSetUp VisualSetUp {
		get {
			if (castingVisualSetUp == null) {
		 		castingVisualSetUp = this.GetComponent<CastingVisualSetUp>();
			}
			return castingVisualSetUp;
		}
	}

	protected CastingUIController castingUIController;
	public CastingUIController UIController {
		get {
			if (castingUIController == null) {
		 		castingUIController = this.GetComponent<CastingUIController>();
			}
			return castingUIController;
		}
	}

	public override void SendDataTo(LevelController2.GameStep from, LevelController2.GameStep to, CommonReferences references)
	{
		base.SendDataTo(from, to, references);
	}

}
