using UnityEngine;

/// <summary>
/// The tuning values of a mini-game, set on its object
/// </summary>
public abstract class AbstractMGParameters : MonoBehaviour
{
}
