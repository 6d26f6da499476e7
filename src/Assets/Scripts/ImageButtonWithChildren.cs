/*
 * Gives a button a pressed look by moving its icon and title down by yoffset on press and back up
 * on release; either child may be null.
 */
using UnityEngine;

public class ImageButtonWithChildren : MonoBehaviour 
{
	
	public GameObject iconImage;
	public GameObject labelTitle;
	
	private float yoffset = 4f;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnPress(bool pressed)
	{
		if (pressed)
		{
			moveChildren(-yoffset);
		}
		else
		{
			moveChildren(yoffset);
		}
	}
	
	/// <summary>
	/// Presses and releases must pair up; an unmatched one leaves the children 4 units off their
	/// place.
	/// </summary>
	void moveChildren(float offset)
	{
		if (iconImage!=null)
		{
			Vector3 iconPointer = iconImage.transform.localPosition;
			iconPointer.y += offset;
			iconImage.transform.localPosition = iconPointer;
		}
		if (labelTitle!=null)
		{
			Vector3 titlePointer = labelTitle.transform.localPosition;
			titlePointer.y += offset;
			labelTitle.transform.localPosition = titlePointer;
		}
	}
}
