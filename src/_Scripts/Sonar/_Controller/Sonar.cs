/*
 * A singleton sonar that draws spots from a pool of FishingSpotSonar objects, shows them while on,
 * and rates how close the buoy lands to one. StartSonar toggles bird view; while on, Update raises
 * the thermal effect and spot alpha and spends the player's stored sonar time, shutting off when
 * it runs out; while off, it fades both back down. SubscribeFishingSpots must fill the pool before
 * InitSonar can select anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sonar : MonoBehaviour {

	public enum LevelSonar {level1 = 0, level2 = 1, level3 = 2, level4 = 3, level5 = 4};

	public delegate void SubscribeSonarEventHandler();
	public event SubscribeSonarEventHandler subscribeSonarEvent;

	private static Sonar _instance;

	private static object _lock = new object();

	public static Sonar Instance
	{
		get
		{
			// Returns an existing Sonar if one is found, returning early when several exist;
			// otherwise it adds the component to a GameObject named "Sonar".
			lock(_lock){
				if (_instance == null)
				{
					_instance = (Sonar)FindObjectOfType(typeof (Sonar));
					
					if (FindObjectsOfType(typeof(Sonar)).Length > 1)
					{
						return _instance;
					}
					
					if (_instance == null)
					{	
						var singleton = GameObject.Find("Sonar");
						_instance = singleton.AddComponent<Sonar>();
					}
				}
				
				return _instance;
			}
		}
	}

	public LevelSonar levelSonar;

	//Fishing spots per level
	public Vector3[] fishingSpotsSpecsPerLevel = new Vector3[5];
	public List<FishingSpotSonar> fishingSpotsList;
	public List<FishingSpotSonar> selectedFishingSpotsList;

	public bool isStart;

	private float targetSonarTime;
	private float currentSonarTime;
	private float currentSonarIntensity;
	private float targetSonarIntensity;

	private Vector3 bouyBirdViewPosition;

	private bool isInGoodPosition; //good fishing pont
	public float minimumMagnitude = 7f;

	private bool isHint;

	public bool updateTest;

	void Awake(){
		fishingSpotsList = new List<FishingSpotSonar> ();
		currentSonarIntensity = 0.0f;
		targetSonarIntensity = 0.7f;
		currentSonarTime = 0.0f;
		
		isHint = false;
	}

	void Start(){}
	
	void Update(){
		
		// Setting updateTest returns the selected spots to the pool, draws a fresh set, restarts
		// intensity from zero, writes 10000 to the sonarRemainingTime preference and then clears
		// itself.
		if (updateTest) {

			this.targetSonarTime = fishingSpotsSpecsPerLevel[(int)levelSonar].z;

			foreach(FishingSpotSonar fishingSpot in selectedFishingSpotsList){
				fishingSpotsList.Add (fishingSpot);
				fishingSpot.gameObject.SetActive(false);
			}

			selectedFishingSpotsList.Clear();

			InitPoints();
			currentSonarTime = 0.0f;
			updateTest = false;
			currentSonarIntensity = 0.0f;

			PlayerPrefs.SetFloat("sonarRemainingTime",10000);
		}

		if (isStart) {

			// Intensity rises at 1 per second up to 1, and the thermal effect gets it times 0.7;
			// after 0.5 s the thermal value is 0.35 and each spot's alpha is half its maxAlpha.
			currentSonarIntensity += Time.deltaTime;
						
			if(currentSonarIntensity > 1.0f){
				currentSonarIntensity = 1.0f;
			}

			FxController.SetThermalIntensity (GetValueNormalized());

			foreach(FishingSpotSonar fishingSpot in selectedFishingSpotsList){
				fishingSpot.SetAlpha (currentSonarIntensity);
			}
			
			SingletonUserData.Instance.SonarRemainingTime -= Time.deltaTime;
			
			//Time end
			if (SingletonUserData.Instance.SonarRemainingTime < 0.0f) {
				
				// Once the stored time runs out it is clamped to zero, the pending ShowPoint is
				// cancelled and the view returns to normal.
				SingletonUserData.Instance.SonarRemainingTime = 0.0f;
				CancelInvoke("ShowPoint");
				isStart = false;
				LevelController2.Instance.castingScreen.VisualSetUp.BirdViewToNormalView();
			}

		} else if(!isStart){
			
			// While off, the same values fade down at 1 per second; StopSonar instead drops
			// intensity at once.
			currentSonarIntensity -= Time.deltaTime;
			
			if(currentSonarIntensity < 0.0f){
				currentSonarIntensity = 0.0f;
			}
			FxController.SetThermalIntensity (GetValueNormalized());

			foreach(FishingSpotSonar fishingSpot in selectedFishingSpotsList){
				fishingSpot.SetAlpha (currentSonarIntensity);
			}
		}
	}

	public void InitSonar()
	{
		currentSonarTime = 0.0f;
		targetSonarTime = fishingSpotsSpecsPerLevel[(int)levelSonar].z;
		InitPoints();
	}

	private void InitPoints()
	{
		FishingSpotSonar tempPoint;

		// Draws spots at random without repeats, removing each from the pool: the level's x is the
		// count, compared as a float so x 2.5 yields 3 spots, and y multiplies each spot's base
		// Scale. The first pick gets the good colour, and drawing stops early if the pool empties.
		if (fishingSpotsList.Count > 0) {
						int i = 0;
						while (i<fishingSpotsSpecsPerLevel[(int)levelSonar].x && fishingSpotsList.Count > 0) {
								tempPoint = fishingSpotsList [Random.Range (0, fishingSpotsList.Count)];
								selectedFishingSpotsList.Add (tempPoint);
								fishingSpotsList.Remove (tempPoint);
								tempPoint.forceGoodColor = (i == 0);
								tempPoint.myTransform.localScale = tempPoint.Scale * fishingSpotsSpecsPerLevel[(int)levelSonar].y;

								tempPoint.AssingColorFishingSpot();

								tempPoint.gameObject.SetActive(true);
								i++;

						}
				}
	}

	public void ResetSonar()
	{
		foreach (FishingSpotSonar fishingSpot in selectedFishingSpotsList) {
			fishingSpot.gameObject.SetActive (false);
			fishingSpotsList.Add (fishingSpot);
		}
		selectedFishingSpotsList.Clear ();

		InitPoints ();
	}

	public void SubscribeFishingSpots()
	{
		if (subscribeSonarEvent != null)
						subscribeSonarEvent ();
	}

	public void UnsubscribeFishingSpots()
	{
		// Iterates a copy because each UnsubscribeSonar removes its spot from fishingSpotsList;
		// only pooled spots are unsubscribed, not selected ones.
		foreach (FishingSpotSonar fishingSpot in fishingSpotsList.ToArray()) {
						fishingSpot.UnsubscribeSonar ();
				}
	}

	public void StartSonar()
	{
		// Starting needs remaining sonar time and at least one selected spot; that spot's marker
		// is hidden during the move to bird view and shown by ShowPoint 1 s later. A call while on
		// leaves bird view.
		if (!isStart && SingletonUserData.Instance.SonarRemainingTime > 0.0f) {

			selectedFishingSpotsList [0].gameObject.SetActive (false);

			LevelController2.Instance.castingScreen.Controller.ChangeStateToBirdView();
			LevelController2.Instance.castingScreen.VisualSetUp.NormalViewToBirdView();

			Invoke("ShowPoint", 1.0f);
			isStart = true;
		} else if (isStart) {
				
			LevelController2.Instance.castingScreen.Controller.ExitStateFromBirdView();
			LevelController2.Instance.castingScreen.VisualSetUp.BirdViewToNormalView();
						
			isStart = false;
		}
	}

	public string GetPointHint()
	{
		return selectedFishingSpotsList [0].hintKey;
	}

	private void ShowPoint()
	{
		selectedFishingSpotsList [0].gameObject.SetActive (true);
	}
	
	public void StopSonar()
	{
		currentSonarIntensity = 0.0f;
		
		isStart = false;

		CancelInvoke ("ShowPoint");

		LevelController2.Instance.castingScreen.Controller.ExitStateFromBirdView();

		SingletonUserData.Instance.savePlayerPrefsData();
	}

	private float GetValueNormalized()
	{
		return currentSonarIntensity * targetSonarIntensity;
	}

	public void SetBirdViewPosition(Vector3 buoyPosition)
	{
		bouyBirdViewPosition = buoyPosition;
	}

	public bool IsHint()
	{
		return isHint;
	}

	public void SetHint(bool isHint)
	{
		this.isHint = isHint;
	}

	public string GetHint()
	{
		// Joins three localized strings: the mission's first target with spaces removed, one of
		// HINT-AL1 to HINT-AL6 (the integer Random.Range excludes its upper bound) and the first
		// selected spot's hint key.
		return Localization.instance.Get(Singleton<MissionManager>.Instance.SelectedMission.Target [0].Replace(" ",string.Empty)) + " " + Localization.instance.Get("HINT-AL" + Random.Range(1, 7)) + " " + Localization.instance.Get (selectedFishingSpotsList [0].hintKey);
	}


	public float CheckMagnitudesBetweenBuoy(Vector3 position)
	{

		// Returns 3 when the position lies within minimumMagnitude times the level's y of a
		// good-coloured spot, 2 for another selected spot and 1 for none, with the first match in
		// list order winning; with the default 7 and y 1.5 the radius is 10.5.
		foreach (FishingSpotSonar fishingSpot in selectedFishingSpotsList) {

				if((fishingSpot.myTransform.position - position).magnitude < this.minimumMagnitude * fishingSpotsSpecsPerLevel[(int)levelSonar].y){

						if(fishingSpot.forceGoodColor){
							return 3f;
					}else{
							return 2f;
					}
				}

			}

			return 1f;
	}

}
