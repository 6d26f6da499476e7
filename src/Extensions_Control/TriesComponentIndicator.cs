/*
 * Shows the remaining tries as a number and an icon, and plays a short drop animation on a clone
 * label when a try is used. setCurrentTries stores the count, and it reports a failed mission when
 * a mission try brings the count to zero.
 */
using UnityEngine;

public class TriesComponentIndicator : MonoBehaviour {
	public UISprite spriteGameobject;
	public UILabel labelGameobject, labelGameobjectClone;
	private int currentTries;
	private GameObject labelGameobjectClonego;
	public int CurrentTries
	{
		get { return currentTries; }
	}
	void Start () {
		labelGameobjectClonego = labelGameobjectClone.gameObject;
		labelGameobjectClonego.SetActive(false);
	}
	
	void Update () {
	
	}
	
	public void AddTries( int tries) {
		setCurrentTries(CurrentTries + tries, false);
	}
	
	public int GetCurrentTries() {
		return currentTries;
	}
	
	/// <summary>
	/// A count of zero switches to the fish_alert_2 sprite. Only calls with isInMission true, such
	/// as subtractCurrentTries, report a failed mission; AddTries passes false.
	/// </summary>
	public void setCurrentTries( int tries , bool isInMission) {
		currentTries = tries;
		string textureTries = "fish_alert";
		if( currentTries == 0 ) {
			 textureTries = "fish_alert_2";
		}else {
			textureTries = "fish_alert";
		}
		spriteGameobject.spriteName = textureTries;
		if(currentTries > 50) {
			labelGameobject.text = "5";
		}else {
			labelGameobject.text = currentTries.ToString();
		}
		if(currentTries == 0){
			if(isInMission == true) {
				UIController.Instance.showMissionFailed();
			}
		}
	}
	
	/// <summary>
	/// Below 50 tries, the clone shows the old count, snaps to (-20, 0) at alpha 0, slides to (-20,
	/// -10) over 0.5 s and fades in after 0.2 s. The count then drops by one.
	/// </summary>
	public 	void subtractCurrentTries() {
		Debug.Log("subtractCurrentTries");
		if(currentTries < 50) {
			labelGameobjectClone.text = currentTries.ToString();
			labelGameobjectClonego.SetActive(true);
			TweenPosition.Begin(labelGameobjectClonego, 0, new Vector3(-20, 0, 0) );
			TweenAlpha tweenAlphaH = TweenAlpha.Begin(labelGameobjectClonego, 0f, 0);
			tweenAlphaH.delay = 0f;
			TweenPosition tPos;
			tPos = TweenPosition.Begin(labelGameobjectClonego, 0.5f, new Vector3(-20, -10, 0) );
			TweenAlpha tweenAlpha = TweenAlpha.Begin(labelGameobjectClonego, 0.2f, 1);
			tweenAlpha.delay = 0.2f;
			tPos.callWhenFinished = "finishedCloneAnimation";
			tPos.eventReceiver = gameObject;
		}
		
		setCurrentTries(CurrentTries - 1, true);
	}
	
	/// <summary>
	/// Called by name when the slide ends. It returns the clone to its start position and alpha 0,
	/// then hides it.
	/// </summary>
	void finishedCloneAnimation() {
		TweenPosition.Begin(labelGameobjectClonego, 0, new Vector3(-20, 0, 0) );
		TweenAlpha tweenAlphaH = TweenAlpha.Begin(labelGameobjectClonego, 0f, 0);
		labelGameobjectClonego.SetActive(false);
	}
	
}
