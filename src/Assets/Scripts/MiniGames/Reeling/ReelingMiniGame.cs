/*
 * Holds the reeling minigame's parts, fetching the controller, parameters, visuals and UI from the
 * same GameObject on first use and caching them. SetNewParameters swaps in the parameter set the
 * controller will read. ReceiveData routes fish and line data from hooking to the visuals, and the
 * cast distance to the controller.
 */
using UnityEngine;

public class ReelingMiniGame : AbstractMiniGame {
	
	/**
	 * Este MiniGame no tiene controladores para cada pez ya que el minijuego es el mismo pero con distintas dicultades.
	 **/
	
	protected ReelingController reelingController;
	public ReelingController Controller
	{
		get
		{
			if(reelingController == null)
				reelingController = GetComponent<ReelingController>();
			return reelingController;
		}
	}

	protected ReelingParameters reelingParameters;
	public ReelingParameters Parameters
	{
		get
		{
			// A null cache makes the getter call GetComponent again. After SetNewParameters, the
			// stored object is returned instead.
			if(reelingParameters == null)
				reelingParameters = GetComponent<ReelingParameters>();
			return reelingParameters;
		}
	}

	protected ReelingVisualSetUp2 reelingVisualSetUp;
	public ReelingVisualSetUp2 VisualSetUp
	{
		get
		{
			if(reelingVisualSetUp == null)
				reelingVisualSetUp = GetComponent<ReelingVisualSetUp2>();
			return reelingVisualSetUp;
		}
	}

	protected ReelingUIController2 reelingUIController;
	public ReelingUIController2 UIController
	{
		get
		{
			if(reelingUIController == null)
				reelingUIController = GetComponent<ReelingUIController2>();
			return reelingUIController;
		}
	}

	/// <summary>
	/// Only the reference is stored, so later edits through Parameters change the object that was
	/// passed in.
	/// </summary>
	public void SetNewParameters ( ReelingParameters p )
	{
		reelingParameters = p;
	}
	
	
	public override void ReceiveData(LevelController2.GameStep from, CommonReferences references) {
		base.ReceiveData(from, references);

		if ( from == LevelController2.GameStep.Hooking ) {
			VisualSetUp.SetValues(references.fish, references.lineStart, references.lineEnd);
		}

		if ( from == LevelController2.GameStep.Casting ) {
			// The controller saves this distance as the parameters' startDistance.
			Controller.SetValues(references.launchedDistance);
		}
	}

}
