/*
 * Sets an indicator label's text and color, and shows or hides it with a 0.2s alpha tween.
 */
using UnityEngine;

public class InfoComponentIndicator : MonoBehaviour 
{
	public UILabel labelGameobject;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void showInfoWithData(string info, Color textColor)
	{
		labelGameobject.text = info;
		labelGameobject.color = textColor;
	}
	
	public void showUI()
	{
		// An inactive object is only activated, with no fade. hideUI fades without deactivating,
		// so a later show fades back in.
		if (gameObject.activeSelf)
		{
			TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.2f, 1f);
		}
		else
		{
			gameObject.SetActive(true);	
		}
	}
	
	public void hideUI()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.2f, 0f);
	}
}
