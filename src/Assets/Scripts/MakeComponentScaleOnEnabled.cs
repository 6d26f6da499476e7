using UnityEngine;

public class MakeComponentScaleOnEnabled : MonoBehaviour 
{
	public float delay;
	public float initialScale;
	public float timeToScale = 0.5f;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnEnable()
	{
		// Snaps to initialScale, then eases to full size on every enable. An initialScale of 0
		// grows from nothing.
		TweenScale.Begin(gameObject, 0, new Vector3(initialScale, initialScale, initialScale));
		TweenScale ts = TweenScale.Begin(gameObject, timeToScale, Vector3.one);
		ts.method = UITweener.Method.EaseOut;
		ts.delay = delay;
	}
}
