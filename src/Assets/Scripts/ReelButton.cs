/*
 * Each frame, rotates this transform about its local Z while reelstate is _forward (angle falling)
 * or _backward (angle rising), at fowardSpeed or backWardSpeed per second.
 */
using UnityEngine;

public class ReelButton : MonoBehaviour {

	public enum ReelStates{
		_stop,
		_forward,
		_backward
	};


	Transform myTransform ; 
	float count ; 
    
	public ReelStates reelstate ; 
	public float fowardSpeed = 0.5f ; 
	public float backWardSpeed = 0.5f ; 


	// Use this for initialization
	void Awake () {
	
		myTransform = transform ; 

		reelstate = ReelStates._stop ; 
	

	}
	
	// Update is called once per frame
	void Update () {

		if(reelstate == ReelStates._forward)
		{
			count -= Time.deltaTime * fowardSpeed ; 

			// Past either end the angle jumps to the opposite bound, and any overshoot is dropped.
			if(count < 0)
				count = 360 ; 
			Utils.SetTransformLocalRotationZ(myTransform, count) ; 
		}

		if(reelstate == ReelStates._backward)
		{
			count += Time.deltaTime * backWardSpeed ; 

			if(count > 360)
				count = 0  ; 

			Utils.SetTransformLocalRotationZ(myTransform, count ) ; 
		}
	}
}
