/*
 * Holds the bonus values, the bonus chosen for the current cast, and the fish spot's world
 * position.
 */
using UnityEngine;

public class CastingParameters : AbstractMGParameters
{	
	public float highBonusValue;
	public float mediumBonusValue;
	public float noBonusValue;
	public float currentBonus;
	public CameraWater cameraWater;
	public Material gameLineMaterial;
	public Vector3 fishSpotPosition;
}
