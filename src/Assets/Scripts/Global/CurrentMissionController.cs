/*
 * Holds the state of the mission being played and spawns its fish for the hooking stage.
 * LoadMissionParameters must run first: it caches the hooking screen's parameters and makes sure a
 * mission is selected. InstantiateFishes and InstantiateFish then use that cached object to place
 * each fish, set its attempts and register it in the perfect-area or normal list. The correct-fish
 * counter is raised by fishedCorrectFish, cleared by RestartMission and compared with the
 * mission's target quantity.
 */
using UnityEngine;
using System;

public class CurrentMissionController : MonoBehaviour
{

   #region SINGLETON PATTERN

    private static CurrentMissionController _instance;
    private static object _lock = new object();

    public static CurrentMissionController Instance
    {
        get
        {
            // Lookup runs under a lock. When the scene holds more than one instance, the first one
            // found is returned. A copy is created from the CurrentMissionController prefab in
            // Resources only when none exists.
            lock (_lock)
            {
                if (_instance == null)
                {
					// Search for existing instance.
					_instance = (CurrentMissionController) FindObjectOfType(typeof(CurrentMissionController));
					// Check if more than one instance of singleton exists
					if (FindObjectsOfType(typeof(CurrentMissionController)).Length > 1)
					{
						return _instance;
					}
					if(_instance == null)
					{                        
						GameObject singleton = (GameObject) Instantiate(Resources.Load("Game Prefabs/CurrentMissionController"));
						_instance = singleton.GetComponent<CurrentMissionController>();
					}
                }

                return _instance;
            }
        }
    }

    #endregion

    //contador de pesos correctos
    private int correctFishesCounter;
    /// <summary>
    /// Starts as _fry in Awake and is overwritten by every AdjustDataFish call, so it holds the
    /// category of the last fish adjusted.
    /// </summary>
    private BasicFish.WeightCategory weightCategory;

    private Mission CurrentMission;
    public int CorrectFishesCounter
    {
        get{ return correctFishesCounter; }
    }
    HookingParameters hookingParameters;
    /// <summary>
    /// Shared between InstantiateFish and AdjustDataFish: it is set in the attempts switch before
    /// AdjustDataFish passes it to the fish. Cases 3 and 4 leave the previous fish's value in
    /// place.
    /// </summary>
    private bool isLucky = false;

    void Awake()
    {
      CurrentMission = null;      
      weightCategory = BasicFish.WeightCategory._fry;
    }

    void Start()
    {
       
    }
    void Update()
    {
     
    }
   public void fishedCorrectFish()
   {
      correctFishesCounter++;
   }
   // VIENE AL RECARGAR EL JUEGO
   public void RestartMission()
   {
      correctFishesCounter = 0;
   }
    
   public bool IsMissionAccomplished()
   {
        // Exact equality: with a target quantity of 3 this is true only while the counter is 3,
        // not once it reaches 4.
        return correctFishesCounter.Equals(MissionManager.Instance.SelectedMission.TargetQuantity);
   }
   
   #region LOAD MISSION
   //Primero la mision se asigna aqui en CurrentMissionController
   public void LoadMissionParameters()
   {
        // Cached here and used by every later fish spawn, so the hooking screen must already have
        // its Parameters when this runs.
        hookingParameters =  LevelController2.Instance.hookingScreen.Parameters;
        
        if (!MissionManager.Instance.MissionsLoaded) MissionManager.Instance.LoadMissions();
        
        // With no target list, the first mission of the first stage's zone 1 is selected, with
        // difficulty 2 on attraction, strength and tension and a total strength of 50.
        if (MissionManager.Instance.SelectedMission.Target == null)
        {
            MissionManager.Instance.SelectedMission = MissionManager.Instance.stages[0].missionsZone1[0];
            MissionManager.Instance.SelectedMission.AttractionDifficult = 2;
            MissionManager.Instance.SelectedMission.StrengthDifficult = 2;
            MissionManager.Instance.SelectedMission.TensionDifficult = 2;
            MissionManager.Instance.SelectedMission.totalStrength = 50;
            MissionManager.Instance.SetCurrentMission(0);
        }
        // The attraction difficulty indexes DifficultsValues, and the y component becomes the bite
        // time; with the fallback mission above that is entry 2.
        hookingParameters.timeToBite =  hookingParameters.DifficultsValues[MissionManager.Instance.SelectedMission.AttractionDifficult].y;
        //Y aqui en InstantiateFishes
   }
   /// <summary>
   /// targetTime is read as four digits, hour then minute, and the window runs up to the same
   /// minute of the next hour. For "1430", 14:45 gives true (same hour, 45 &gt;= 30), 15:20 gives
   /// true (next hour, 20 &lt;= 30) and 15:40 gives false.
   /// </summary>
   private bool CheckMissionHour( string targetTime )
   {
       int curentHour = DateTime.Now.Hour;
       int curentMinute = DateTime.Now.Minute;
       
       int targetHour = int.Parse( targetTime.Substring( 0, 2 ) );
       int targetMinute = int.Parse( targetTime.Substring( 2, 2 ) );
       
       if( curentHour.Equals( targetHour ) )
       {
           if( curentMinute >= targetMinute )
           {
               return true;
           }
           
           return false;
       }
       if( curentHour.Equals( targetHour + 1 ) )
       {
           if( curentMinute <= targetMinute )
           {
               return true;
           }
           
           return false;
       }
       return false;
   }

	public void InstantiateFishes (bool isPerfectArea)
	{
		// i counts spawns across both loops and is passed on as the index into the mission's
		// FishesWeight for fish outside a perfect area.
		int i = 0;
		//Cargar Peces
		foreach (string nameFish in MissionManager.Instance.SelectedMission.Target) {

			if (isPerfectArea) {
				InstantiateFish (nameFish, true, i, true);
			}
			else
				InstantiateFish (nameFish, true, i);
			i++;
		}
		
		if (MissionManager.Instance.SelectedMission.Fishes.Count > 0) {
			
			foreach (string nameFish in MissionManager.Instance.SelectedMission.Fishes) {
				if (isPerfectArea) {
					// In a perfect area each extra entry spawns another copy of the first target,
					// as a target, instead of the listed fish.
					InstantiateFish (MissionManager.Instance.SelectedMission.Target[0], true, i, true);
				} else
					InstantiateFish (nameFish, false, i);

				i++;
			}
		}
	}
	
	private void InstantiateFish (string nameFish, bool isTarget, int numberOfFish, bool isPerfectArea = false)
	{
		GameObject fishPrefab, artPrefab;
		BasicFish basicFish;
		bool isFishFound = true;

		fishPrefab = FishController.Instance.LoadFish(nameFish);
		if (fishPrefab != null) {
			artPrefab = Instantiate (fishPrefab,
			                             hookingParameters.fishStartTransform.position,
			                             Quaternion.identity);
		} else {
			Debug.LogError ("FISH ERROR: Pez no encontrado en el Bundle: " + nameFish);
			// When the prefab is missing, the Tucunare asset from the Fishes bundle is used
			// instead, and NameFish gets a not-found prefix below.
			artPrefab = Instantiate (LoadedBundles.GetAsset ("Fishes").LoadAsset ("Tucunare", typeof(GameObject)) as GameObject, hookingParameters.fishStartTransform.position, Quaternion.identity);
			isFishFound = false;
		}

		basicFish = artPrefab.GetComponent<BasicFish> ();

		if (!isFishFound)
			basicFish.NameFish = "404 Fish Not Found " + nameFish;
		else
			basicFish.NameFish = nameFish; //igualar el nombre del pez con el xml de miniatura
		
		
		basicFish.name = nameFish; //cambiar el nombre en el inspector
		
		if (isTarget)
		{
			hookingParameters.existTarget = true;
			basicFish.IsTarget = true;
			
			// Attraction difficulty decides a target's attempts. Levels 0 and 1 give 100. Levels 2
			// and 3 give 100 only when the mission has no extra fish, otherwise 1. Level 4 gives
			// 1.
			switch (MissionManager.Instance.SelectedMission.AttractionDifficult) {
			case 0:
				basicFish.SetAttempts (100);
				isLucky = isPerfectArea;
				break;
			case 1:
				isLucky = isPerfectArea;
				basicFish.SetAttempts (100);
				break;
			case 2:
					if(MissionManager.Instance.SelectedMission.Fishes.Count == 0)
					{
						isLucky = isPerfectArea;
						basicFish.SetAttempts(100);
					}
					else 
						basicFish.SetAttempts(1);
				break;
			
			case 3:
					if(MissionManager.Instance.SelectedMission.Fishes.Count == 0)
						basicFish.SetAttempts(100);
					else 
						basicFish.SetAttempts(1);
				break;
			case 4:
					basicFish.SetAttempts (1);
				break;
			}
			
			
			basicFish.myTransform.localScale = Utils.getVector3XYZ (basicFish.myTransform.localScale.x + 0.4f);
		}
		else
		{
			basicFish.SetAttempts(0);
		}

		// Perfect-area fish take the mission's TargetWeight; the others take the weight at their
		// spawn index.
		if (isPerfectArea) {
			AdjustDataFish (basicFish, numberOfFish, MissionManager.Instance.SelectedMission.TargetWeight);
			hookingParameters.perfectAreaFishes.Add (basicFish);
		} else {
			AdjustDataFish (basicFish, numberOfFish);
			hookingParameters.noPerfectAreaFishes.Add (basicFish);
		}

		LuresManager.Instance.ContrastLures (basicFish.affinitySeniorLures, 16);
	}
    public void AdjustDataFish(BasicFish fish , int numberOfFish)
    {
        weightCategory = fish.AdjustDataFish( MissionManager.Instance.SelectedMission.FishesWeight [numberOfFish], MissionManager.Instance.SelectedMission.HasWarning, isLucky );
    }
	public void AdjustDataFish(BasicFish fish , int numberOfFish, float defaultWeight)
	{
		weightCategory = fish.AdjustDataFish(defaultWeight, MissionManager.Instance.SelectedMission.HasWarning, isLucky );
	}
    #endregion    
}
