/*
 * Runs a five-day daily reward popup and grants the reward for the current day. showDailyReward
 * saves the reward date, advances the user's lastDailyRewardIndex and passes it to
 * applyReturningDayToBoxes. That method wraps it to a day from 0 to 4, stores it in indexToWin and
 * styles the day boxes, and the popup then slides and fades in. manageClickedButton grants the
 * currency for indexToWin and closes the popup. The popup's fade-out deactivates it and restores
 * the menu particles.
 */
using UnityEngine;

public class DailyRewardComponent : MonoBehaviour 
{
	
	public GameObject[] boxes;
	public GameObject[] tickBoxes;
	
	public BoxCollider mainBoxCollider;
	
	public GameObject objectBox;
	
	/// <summary>
	/// Stays -1 until a day is applied; at -1, manageClickedButton grants nothing and only closes.
	/// </summary>
	private int indexToWin = -1;
	
	public AudioClip soundDaily; 
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void manageClickedButton()
	{
		
		// Days 0, 1 and 3 pay 25, 50 and 100 free currency; days 2 and 4 pay 3 and 5 premium
		// currency.
		if (indexToWin == 0 || indexToWin == 1 || indexToWin == 3)
		{
			int quantityWin = 0;
			switch(indexToWin)
			{
			case 0:quantityWin=25;break;
			case 1:quantityWin=50;break;
			case 3:quantityWin=100;break;
			}
			AnalyticsManager.Instance.TrackDailyReward(AnalyticsManager.TransactionReceivedProduct.VirtualFreemiumCurrency, quantityWin);
			Singleton<SingletonUserData>.Instance.addFreeMoney(quantityWin, "DailyRewards");
		}
		else if (indexToWin == 2 || indexToWin == 4)
		{
			int quantityWin = 0;
			switch(indexToWin)
			{
			case 2:quantityWin=3;break;
			case 4:quantityWin=5;break;
			}
			AnalyticsManager.Instance.TrackDailyReward(AnalyticsManager.TransactionReceivedProduct.VirtualPremiumCurrency, quantityWin);
			Singleton<SingletonUserData>.Instance.addPremiumMoney(quantityWin, "DailyRewards");
		}
		closeAlertComponent();
	}
	
	void applyReturningDayToBoxes(int dayIndex)
	{
		// Wraps the count into a five-day cycle, e.g. 7 becomes 2, which pays 3 premium. tickBoxes
		// needs at least as many entries as boxes.
		dayIndex = dayIndex % 5;
		indexToWin = dayIndex;
		Debug.Log("applying "+dayIndex);
		for (int i=0;i<boxes.Length;i++)
		{
			GameObject go = boxes[i];
			GameObject tickGO = tickBoxes[i];
			
			// Past days turn green, dim to 0.3 and show their tick.
			if (i<dayIndex)
			{
				go.GetComponent<UIWidget>().color = new Color32(176, 242, 23, 255); 
				TweenAlpha.Begin(go, 0, 0.3f);
				TweenAlpha.Begin(tickGO, 0, 1f);
			}
			else if (i==dayIndex)
			{
				go.GetComponent<UIWidget>().color = new Color(1f, 1f, 1f); 
				TweenAlpha.Begin(go, 0, 1f);
				TweenAlpha.Begin(tickGO, 0, 0f);
				
				// Today's tick starts hidden at scale 8, then fades in and shrinks to scale 1
				// after 0.2s, with the sound at 0.3s.
				TweenScale.Begin(tickGO, 0f ,new Vector3(8, 8, 8));
				TweenAlpha ta = TweenAlpha.Begin(tickGO, 0.2f, 1f);
				ta.delay = 0.2f;
				
				TweenScale tks = TweenScale.Begin(tickGO, 0.8f ,new Vector3(1, 1, 1));
				tks.delay = 0.2f;
				
				Invoke ("playSound", 0.3f);
			}
			else if (i>dayIndex)
			{
				go.GetComponent<UIWidget>().color = new Color(1f, 1f, 1f); 
				TweenAlpha.Begin(go, 0, 1f);
				TweenAlpha.Begin(tickGO, 0, 0f);
			}
		}
	}
	
	void playSound()
	{
		NGUITools.PlaySound(soundDaily);
	}
	
	public void showDailyReward(int dayIndex)
	{
		Singleton<SingletonAlertsManager>.Instance.saveDailyRewardDate();
		
		// The incremented stored index, not the dayIndex argument, decides the day shown and paid.
		Singleton<SingletonUserData>.Instance.lastDailyRewardIndex = Singleton<SingletonUserData>.Instance.lastDailyRewardIndex+1;
		dayIndex = Singleton<SingletonUserData>.Instance.lastDailyRewardIndex;
		Debug.Log("showDailyReward "+dayIndex);
		applyReturningDayToBoxes(dayIndex);
		
		for (int i=0;i<boxes.Length;i++)
		{
			GameObject go = boxes[i];
			if (i<indexToWin)
			{
				TweenAlpha.Begin(go, 0, 0.4f);
			}
			else if (i==indexToWin)
			{
				TweenAlpha.Begin(go, 0, 1f);
				TweenAlpha.Begin(go, 0, 1f);
			}
		}
		
		gameObject.SetActive(true);
		mainBoxCollider.enabled = true;	
		
		// Snapping to y -400 and full transparency first gives the delayed tweens a fixed start;
		// the box settles at y -25 on iPad and 0 elsewhere.
		TweenPosition.Begin(objectBox, 0, new Vector3(0,-400, 0));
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
		AnalyticsManager.Instance.TrackFtueStep(21);
		
		// Disabling the collider at once blocks clicks during the 0.3s fade.
		mainBoxCollider.enabled = false;
		TweenAlpha tp = TweenAlpha.Begin(gameObject, 0.3f, 0f);
		tp.callWhenFinished = "finishedAlphaClose";
		tp.eventReceiver = gameObject;
	}
	
	void finishedAlphaClose()
	{
		gameObject.SetActive(false);
		Singleton<ScriptUIAnimationsSingleton>.Instance.showAllParticlesInMenu();
	}
}
