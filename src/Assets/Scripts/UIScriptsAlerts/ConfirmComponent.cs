/*
 * Shows a modal alert with either a single OK button or NO and YES buttons, and reports the
 * choice. showAlertConfirmComponent sets the text and button layout, stores an optional delegate
 * and animates the box in. manageClickedButton accepts one click per showing and closes the alert.
 * For Confirm alerts, a YES sends confirmClickAccepted to the delegate, or tells the user data
 * when there is no delegate. Any other button on a Confirm alert sends confirmClickCancelled to a
 * delegate.
 */
using UnityEngine;

public class ConfirmComponent : MonoBehaviour 
{

	public enum Type 
	{
		Inform=1,
		Confirm	// Yes or No
	};
	
	public Type componentType;
	public BoxCollider mainBoxCollider;
	public UILabel mainText;
	public GameObject objectBox;
	
	public GameObject[] objectButtons;
	
	private MonoBehaviour delegateObject;
	
	/// <summary>
	/// Set on each show and cleared by the first handled click, so later clicks during the fade are
	/// ignored.
	/// </summary>
	private bool onlyOneClick;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void showAlertConfirmComponent(Type _type, string text)
	{
		showAlertConfirmComponent(_type, text, null);
	}
	
	public void showAlertConfirmComponent(Type _type, string text, MonoBehaviour _delegateObject)
	{
		onlyOneClick = true;
		Debug.Log("showAlertConfirmComponent "+_type+" Text"+text);
		delegateObject = _delegateObject;
		gameObject.SetActive(true);
		mainBoxCollider.enabled = true;
		componentType = _type;
		mainText.text  = text;
		
		configureByType();
		
		TweenPosition.Begin(objectBox, 0,  new Vector3(0,-400, 0));
		TweenAlpha.Begin(gameObject, 0, 0);
		
		TweenPosition tp = TweenPosition.Begin(objectBox, 0.3f,  new Vector3(0, Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()? -25 : 0, 0));
		tp.delay = 0.15f;
		tp.method = UITweener.Method.EaseOut;
		
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.2f, 1f);
		ta.delay = 0.01f;
		
		Singleton<ScriptUIAnimationsSingleton>.Instance.hideAllParticlesInMenu();
	}
	
	public void closeAlertComponent()
	{
		mainBoxCollider.enabled = false;
		TweenAlpha tp = TweenAlpha.Begin(gameObject, 0.3f, 0f);
		tp.callWhenFinished = "finishedAlphaClose";
		tp.eventReceiver = gameObject;
		
		// Particles return as the fade starts, not when it ends.
		Singleton<ScriptUIAnimationsSingleton>.Instance.showAllParticlesInMenu();
	}
	
	void finishedAlphaClose()
	{
		gameObject.SetActive(false);
	}
	
	void configureByType()
	{
		if (componentType == Type.Confirm)
		{
			// The NO button is turned back on because an earlier Inform showing may have hidden
			// it.
			objectButtons[0].SetActive(true);
			objectButtons[0].transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("NO");
			objectButtons[1].transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("YES");
			// With both buttons, YES sits right at x 47; in Inform mode, OK is centered at x 0.
			objectButtons[1].transform.localPosition = new Vector3(47f,-39f, 0f);
		}
		else if (componentType == Type.Inform)
		{
			objectButtons[0].SetActive(false);
			objectButtons[1].transform.localPosition = new Vector3(0f, -39f, 0f);
			objectButtons[1].transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("OK");
		}
	}
	
	public void manageClickedButton(string textButton)
	{
		if (onlyOneClick == false)
			return;
		
		
		Debug.Log("manageClickedButton ConfirmComponnent"+textButton);
		onlyOneClick= false;
		this.closeAlertComponent();
		// Any button text containing "Yes" counts as acceptance; Inform alerts only close.
		if (textButton.Contains("Yes") && componentType == Type.Confirm)
		{
			if (delegateObject == null)
				Singleton<SingletonUserData>.Instance.HandleAlertDismissedFill("confirmButtonYes");
			else
				delegateObject.SendMessage("confirmClickAccepted", this, SendMessageOptions.DontRequireReceiver);
		}
		else if(componentType==Type.Confirm && delegateObject!=null)
		{
			delegateObject.SendMessage("confirmClickCancelled", this, SendMessageOptions.DontRequireReceiver);
		}
		
	}

}
