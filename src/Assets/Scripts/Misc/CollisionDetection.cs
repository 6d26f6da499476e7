/*
 * Sends a named message to a receiver when a collider on the chosen layer enters this trigger.
 * UnSubscribe clears only the receiver, which silences it.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {

	public GameObject messageReceiver;
	public string message;
	
	public string layerName = "Water";
	
	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.layer == LayerMask.NameToLayer(layerName) && messageReceiver != null)
		{
			messageReceiver.SendMessage(message);
		}
	}
	
	public void Subscribe(GameObject _receiver, string _message, string _layer = "Water"){
		messageReceiver = _receiver;
		message = _message;	
		layerName = _layer;
	}
	
	public void UnSubscribe(){
		messageReceiver = null;
	}



}
