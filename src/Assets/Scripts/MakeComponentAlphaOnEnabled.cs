using UnityEngine;

public class MakeComponentAlphaOnEnabled : MonoBehaviour 
{
	public float delay;
	public float timeToFadeIn = 0.5f;
	public float finalFloat = 1f;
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
		// Snapping to 0 first makes every enable replay the fade from transparent, after the
		// delay.
		TweenAlpha.Begin(gameObject, 0, 0);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, timeToFadeIn, finalFloat);
		ta.delay = delay;
	}
}
