using UnityEngine;

/// <summary>
/// The collider is disabled in Awake, so triggers fire only after other code re-enables it.
/// </summary>
public class ColliderInfoFish : MonoBehaviour
{
	public Collider			myCollider;	// Fish's collider
	public Transform		myTransform; // Fish's Transform
	private BasicFish 		basicFish; // Fish's basic script

	//================= INITIALIZE =================//
	void Awake()
	{
		// Store Collider
		myCollider = GetComponent<Collider>();
		// Store Transform
		myTransform = transform;
		// Deactivate Collider
		myCollider.enabled = false;
	}

	//================= TRIGGER_ENTER =================//
	void OnTriggerEnter (Collider other)
	{
	}

	//================= TRIGGER_EXIT =================//
	void OnTriggerExit (Collider other)
	{
	}
}
