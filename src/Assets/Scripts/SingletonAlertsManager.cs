/*
 * Runs a real-time timer that grants one life per refill interval, and rebuilds lives from the
 * saved refill date when the app resumes. Pausing cancels the timer. Resuming resets the wait,
 * cancels again, rebuilds lives through DestroyAlerts and then restarts the timer, so the lives
 * count is set before the timer reads it. On quit, the current day is stored in SingletonUserData.
 */
using System;
using System.Collections;
using UnityEngine;


public class SingletonAlertsManager : Singleton<SingletonAlertsManager>
{

	private bool startedManager = false;

	private bool appPaused = false;

	private bool createdTimerAddingLives = false;

	private DateTime dateTimeLastAdding;

	public DateTime dateTimeToAddLive;

	private int numberOfAlerts = 5;

	/// <summary>
	/// Refill interval in seconds, copied from SingletonUserData when the component is created.
	/// </summary>
	private float defaultSecondsToWait = SingletonUserData.secondsToRefillLife;

	/// <summary>
	/// Wait before the next life; this is the full interval unless DestroyAlerts has left a
	/// remainder.
	/// </summary>
	private float secondsToFirstLife;

	int aplicationBagdeNumber;

	public string[] alertsMessages;

	protected SingletonAlertsManager()
	{
	}

	void Awake ()
	{
		secondsToFirstLife = defaultSecondsToWait;
	}


	void OnApplicationPause (bool pause)
	{

		if(pause){
			
			appPaused = true;
			DisableBadgeNumber();
			
			ConfigureAlerts();
			
			//cancelar el ciclo de restar
			CancelInvokingRefilling();
			ConfigureDailyRewardsAlerts();
			ConfigureRandomMessages();
		} else {
			
			appPaused = false;
			
			//cuando se almacena mucho tiempo y se pierde alguna vida
			secondsToFirstLife = defaultSecondsToWait;
			CancelInvokingRefilling();
			DestroyAlerts();
			CreateTimerLives();
			DisableBadgeNumber();
			
			startedManager = true;
		}

	}

	void OnApplicationQuit ()
	{
		Debug.Log ("OnApplicationQuit ");
		saveDailyRewardDate();
	}

	private void ConfigureDailyRewardsAlerts(){

	}

	public void saveDailyRewardDate(){
		Singleton<SingletonUserData>.Instance.lastDailyRewardDate = DateTime.Now.ToString ("dd-MM-yyyy");
	}

	private void ConfigureRandomMessages(){

	}

	private void DisableBadgeNumber(){

	}

	void ConfigureAlerts ()
	{

	

	}

	public void DestroyAlerts ()
	{
		
		// Does nothing unless the PlayerPrefs flag is nonzero, and clears the flag so the work
		// runs once for each time it is set.
		if (PlayerPrefs.GetInt ("SettedAlerts", 0) == 0) {
			return;
		}
		
		PlayerPrefs.SetInt ("SettedAlerts", 0);
		PlayerPrefs.Save ();
		
		Debug.Log ("--- DESTrOY ALERTS");
		
		if (Singleton<SingletonUserData>.Instance.currentLives != SingletonUserData.MAXLIVES &&
			!string.IsNullOrEmpty (Singleton<SingletonUserData>.Instance.lastRefillDate)) {
			DateTime dateTimeLast = DateTime.ParseExact (Singleton<SingletonUserData>.Instance.lastRefillDate, "HHmmss ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture);
		
			// Positive while the saved refill time is still ahead of now.
			TimeSpan timeDifferenceTrial = dateTimeLast.Subtract(DateTime.Now);

			double differenceInSeconds = timeDifferenceTrial.TotalSeconds;

			Debug.Log ("DestroyAlerts - Old Notifications  " + dateTimeLast + " " + differenceInSeconds + " " + Singleton<SingletonUserData>.Instance.lastRefillDate);
			
			if (differenceInSeconds > 0) {
				// Example: with a 600-second interval and 1500 seconds left, livesToWait is 2, the
				// next life comes in 300 seconds and lives become MAXLIVES - 3.
				int livesToWait = Mathf.FloorToInt ((float)(differenceInSeconds) / this.defaultSecondsToWait);
				this.secondsToFirstLife = (float)differenceInSeconds - (livesToWait * this.defaultSecondsToWait);
				Debug.Log ("DestroyAlerts - secondsToFirstLife  " + this.secondsToFirstLife + " lives" + livesToWait);
				Singleton<SingletonUserData>.Instance.currentLives = SingletonUserData.MAXLIVES - livesToWait - 1;
				
			} else {
				Singleton<SingletonUserData>.Instance.refillLives ();
			}
		} else {
			Debug.Log ("DestroyAlerts - Refilling lives");
			Singleton<SingletonUserData>.Instance.refillLives ();
		}

	}
	
	DateTime ScheduleDateTimeAddingSeconds (float seconds)
	{
		DateTime scheduleToAwait = DateTime.Now.AddSeconds(seconds);
		return  scheduleToAwait;
	}
	
	public void CreateTimerLives ()
	{
		StartCoroutine("CreateTimerLivesCoroutine");
	}

	IEnumerator CreateTimerLivesCoroutine()
	{
		// A paused app never starts a timer; resuming calls this again.
		if (appPaused) {
			yield break;
		}
	 
		// Starts one timer at a time, and only while lives are below the maximum.
		if (!createdTimerAddingLives && Singleton<SingletonUserData>.Instance.currentLives < SingletonUserData.MAXLIVES) {
			createdTimerAddingLives = true;
			
			dateTimeLastAdding = System.DateTime.Now;
			// Backdates the last-added time by the part of the interval already spent: with an
			// interval of 600 and 300 left, it lands 300 seconds ago.
			float diffSeconds = Mathf.Abs(secondsToFirstLife - defaultSecondsToWait);
			dateTimeLastAdding = dateTimeLastAdding.AddSeconds (-diffSeconds);
			
			dateTimeToAddLive = System.DateTime.Now;
			dateTimeToAddLive = dateTimeToAddLive.AddSeconds (this.secondsToFirstLife);
			// Any later timer waits a full interval.
			secondsToFirstLife = defaultSecondsToWait;
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds((float)dateTimeToAddLive.Subtract(DateTime.Now).TotalSeconds));
			addLifeStep();
			
		} else if(!createdTimerAddingLives) {
			secondsToFirstLife = defaultSecondsToWait;
			dateTimeLastAdding = DateTime.MinValue;
		}
	}

	public void CancelInvokingRefilling ()
	{
		secondsToFirstLife = defaultSecondsToWait;
		dateTimeLastAdding = DateTime.MinValue;
		// The name matches the string given to StartCoroutine, which lets this stop the coroutine;
		// clearing the flag allows a new timer.
		StopCoroutine ("CreateTimerLivesCoroutine");
		createdTimerAddingLives = false;
	}
	
	private void addLifeStep(){
		
		Debug.Log ("SingletonAlertsManager -- Added live ");
		// Clearing the flag lets CreateTimerLives start the next timer.
		createdTimerAddingLives = false;
		
		Singleton<SingletonUserData>.Instance.addLives (1);
		
	}

	public string randomMessages ()
	{
		// The int overload of Random.Range excludes its upper bound, so the keys run from
		// AlertMessage1 to AlertMessage5.
		return GetLoginName() + Localization.instance.Get("AlertMessage" + UnityEngine.Random.Range (1, 6));
	}

	DateTime ScheduleDateTimeAddingDays (int days)
	{
		DateTime scheduleToAwait = DateTime.Now.AddDays(days);
		// Target day at 17 hours, a random minute from 0 to 29, and 3 seconds.
		DateTime scheduleToAwaitHour = new DateTime (scheduleToAwait.Year, scheduleToAwait.Month, scheduleToAwait.Day, 17, UnityEngine.Random.Range(0, 30), 3);
		return  scheduleToAwaitHour;
	}
	
	public string GetLoginName ()
	{ 
		string name = string.Empty;
		if (Social.localUser.authenticated) {
			return Social.localUser.userName;
		}
		// When not yet signed in, starts authentication and returns name as it stands when
		// Authenticate returns, which is empty unless the callback has already run.
		Social.localUser.Authenticate(( bool success ) => {
			if (success) {
				Debug.Log ("Authentication successful");
				name = Social.localUser.userName;
			}else {
				Debug.Log ("Authentication failed");
			} }
		                              );
		
		return name;
	}
}
