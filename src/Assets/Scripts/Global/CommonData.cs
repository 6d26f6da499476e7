using System;
using UnityEngine;

/// <summary>
/// Values shared by the mini-games: the length of the fishing area in metres and the height of the hook
/// along it (against the distance from 0 to 1)
/// </summary>
[Serializable]
public class CommonData
{
	/// <summary>
	/// Serialized, so the value saved on the object overrides this 100.
	/// </summary>
	public float MaxDistance = 100f;
	public AnimationCurve HeightCurve;
}
