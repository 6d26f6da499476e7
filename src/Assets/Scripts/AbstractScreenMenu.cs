/*
 * Base for screen menus, whose lifecycle, back-press and button hooks do nothing until a subclass
 * overrides them; by default the white bar shows a back button.
 */
using UnityEngine;

public class AbstractScreenMenu : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void BeginScreen()
	{

	}
	public virtual void EndScreen()
	{

	}	
	public virtual void FinishedEndScreen()
	{
		
	}	
	public virtual void BackPressed()
	{
		
	}
	public virtual void BtnPressed(string buttonName)
	{

	}

	public virtual RedBarParentManager.WhiteBarStatus ModeForWhiteBar()
	{
		return RedBarParentManager.WhiteBarStatus.BackButton;
	}
}
