/*
 * Long-lived singleton for menu navigation and fishing gear settings. SetCurrentScreen finds menu
 * screens by tag, ends the old one, begins the new one, tweens the orthographic camera to it and
 * sets the top bar layout. Gear choices, coins and lives are kept in PlayerPrefs. addonsForMode
 * turns saved gear into stat bonuses, and goFishing writes prefab names and stats into GameManager
 * before loading the loading scene. The particle methods broadcast a mode through
 * singletonDelegateParticles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class ScriptUIAnimationsSingleton : Singleton<ScriptUIAnimationsSingleton>
{   
	protected ScriptUIAnimationsSingleton () {}

	public GameObject	mainWhiteBar;
	public GameObject	backgroundWhiteSprite;
    
	/// <summary>
	/// Unity does not serialize these arrays. The tool arrays hold one entry per slot (rod, reel,
	/// line, bait), and addonsForMode reads them, so an entry must be filled before its slot is
	/// enabled in the saved config.
	/// </summary>
	[System.NonSerialized]
	public RodData[]	rodsArray           = new RodData[2];
	[System.NonSerialized]
	public ToolData[]	toolsArrayForFloat  = new ToolData[4];
	[System.NonSerialized]
	public ToolData[]	toolsArrayForLure   = new ToolData[4];

    //navigation vars
    public string backdestiny;
	public string sceneTag;
	public string previousSceneTag;
	

	public GameObject selectedRodGameObject;

	public Camera camera2d;
	public bool loadFinishOnLoad = false;
	public bool isStarted = false;
	public bool showMenu = false;
	private bool animatingScene = false;

    /// <summary>
    /// Subscribers receive the mode: 0 shows particles, 1 hides all of them, and 2 is sent by both
    /// hideBgParticlesInMenu and showMainParticlesInMenu.
    /// </summary>
    public delegate void SingletonHideParticles(int level);
    public SingletonHideParticles singletonDelegateParticles;
    public static float zAfterClouds = -10f;
    public int particlesMode = 0;

    void Awake () {
        listScreenObjects = new List<GameObject> ();
		lookForCamera2d ();

		readCurrentConfig ();
		SendLaunchEvent();
	}

    void SendLaunchEvent ()
    {
    }

    void OnApplicationPause (bool pauseStatus)
    {
        if (!pauseStatus)
        {
            SendResumeEvent();
        }
    }
    void SendResumeEvent ()
    {
    }

    private void Start () {
    }

   /// <summary>
   /// Keeps the last orthographic camera in Camera.allCameras. If there is none, camera2d keeps its
   /// old value.
   /// </summary>
   public void lookForCamera2d () { 
    
		Camera[] allCameras = Camera.allCameras ; 
	
		foreach(Camera c in allCameras) {
			if(c.orthographic){
				camera2d = c;
			}
		}
	}

	/// <summary>
	/// Forwards the press to the AbstractScreenMenu on the object tagged with the current sceneTag.
	/// If no such object is found, the press is dropped.
	/// </summary>
	public void ButtonPressed (string name) {
		GameObject screenObject = GameObject.FindWithTag(sceneTag);
		
		if (screenObject) {
			screenObject.GetComponent<AbstractScreenMenu>().BtnPressed(name);
		}
	}

	/// <summary>
	/// Clearing camera2d makes the other overload search for the camera again.
	/// </summary>
	public void SetCurrentScreen (string scene_) {
		camera2d = null;
		SetCurrentScreen(scene_, false);
	}

	/// <summary>
	/// animatingScene blocks new requests until enableAnimatingScene runs 0.4 s after a successful
	/// switch. Outside MenuScene no screen opens: ScreenSettings or ScreenCoin load MenuScene, any
	/// other name is ignored, and sceneTag stays unchanged.
	/// </summary>
	public void SetCurrentScreen (string scene_, bool animating) {

		if(animatingScene){
			return ; 
		}
		animatingScene = true ; 
		Scene currentScene = SceneManager.GetActiveScene();
		if(!currentScene.name.Equals("MenuScene")){

			if(scene_ == "ScreenSettings" || scene_ == "ScreenCoin"){
				SceneManager.LoadScene("MenuScene");
			}
			animatingScene = false ; 
			return ; 
		}

        DisableOtherPlatformsScene(scene_);

		if(loadFinishOnLoad || camera2d == null){
			loadFinishOnLoad = false ; 

			lookForCamera2d ();
		}


		scene_ = toogleSceneByPlatform(scene_);

		// sceneTag changes before the lookup below. If the new screen is missing, the old screen
		// has already received EndScreen and sceneTag names the missing screen.
		previousSceneTag = sceneTag; 
		sceneTag = scene_;
		
		Debug.Log("Trying to load "+sceneTag);
		//----
		// Camera animation
		//----
		float camera2dDuration = !animating? 0.0f: 1.2f;
		if (previousSceneTag != null) {
			GameObject preScreenObject = GameObject.FindWithTag(previousSceneTag);

			if (preScreenObject != null) {
				Debug.Log("Screen object: "+previousSceneTag + ". Calling 'EndScreen'.");
				preScreenObject.GetComponent<AbstractScreenMenu>().EndScreen();
			}
		}
	
		GameObject postScreenObject = GameObject.FindWithTag(sceneTag);
		if (postScreenObject == null) {
			Debug.Log("Screen object: "+sceneTag + " is null. Aborting");
			animatingScene = false ; 
			return;
		}
		AbstractScreenMenu abstractScreenMenu = postScreenObject.GetComponent<AbstractScreenMenu>();
		// The target is the screen's local position plus the camera's current local position,
		// reached in 1.2 s when animating and instantly otherwise.
		TweenPosition.Begin(camera2d.gameObject, camera2dDuration, postScreenObject.transform.localPosition +  camera2d.gameObject.transform.localPosition);
		
		//Screen Initial animation
		Debug.Log("Screen object: "+sceneTag + ". Calling 'BeginScreen'.");
		abstractScreenMenu.BeginScreen();
		

		mainWhiteBar.GetComponent<RedBarParentManager>().changeStatusTo(abstractScreenMenu.ModeForWhiteBar());

		Invoke("enableAnimatingScene", 0.4f);
	}

	void enableAnimatingScene(){
		animatingScene = false ; 
	}
    /// <summary>
    /// 4:3 screens count as iPad, since 1024 / 768 ≈ 1.3333 is within 0.005.
    /// </summary>
    public bool isIPad() {
		float aspect = Camera.main.aspect;
		return Mathf.Abs(1.3333334f - aspect) < 0.005;
	}

	public bool isObseletIPhone () {
		float aspect = Camera.main.aspect;
		return (1.5f == aspect);
	}
    public void DisableOtherPlatformsScene (string scene) {
        Debug.Log("DisableOtherPlatformsScene " + scene);
	}

	private string toogleSceneByPlatform(string scene){
		string alternativeScenename = scene;

		float aspect = Camera.main.aspect;

		
		if(aspect == 1.333333328f){ //iPad
 		}
		return alternativeScenename;
	}

	private string oppositeTagByAspectRatio(string scene){
		string alternativeScenename = scene;
		float aspect = Camera.main.aspect;
		alternativeScenename = alternativeScenename + "-iPad";
		return alternativeScenename;
	}

    /// <summary>
    /// Returns a 2 × 4 array. Row 0 comes from the Float keys and row 1 from the Lure keys, and the
    /// columns are rod, reel, line and bait. A missing key reads as 0.
    /// </summary>
    public int[,] readCurrentConfig(){
        int rFloat = PlayerPrefs.GetInt("Float-Rod");
        int reelFloat = PlayerPrefs.GetInt("Float-Reel");
        int lineFloat = PlayerPrefs.GetInt("Float-Line");
        int baitFloat = PlayerPrefs.GetInt("Float-Bait");

        int rLure = PlayerPrefs.GetInt("Lure-Rod");
        int reelLure = PlayerPrefs.GetInt("Lure-Reel");
        int lineLure = PlayerPrefs.GetInt("Lure-Line");
        int baitLure = PlayerPrefs.GetInt("Lure-Bait");

        int[,] paramsArray = new int[2, 4];

        paramsArray[0,0] = rFloat;
        paramsArray[0,1] = reelFloat;
		paramsArray[0,2] = lineFloat;
        paramsArray[0,3] = baitFloat;
        
        paramsArray[1,0] = rLure;
        paramsArray[1,1] = reelLure;
        paramsArray[1,2] = lineLure;
        paramsArray[1,3] = baitLure;

        return paramsArray;
    }

    public void writeCurrentConfig(int[,] arrayValues)
    {

        PlayerPrefs.SetInt("Float-Rod", arrayValues[0,0]);
        PlayerPrefs.SetInt("Float-Reel", arrayValues[0,1]);
        PlayerPrefs.SetInt("Float-Line", arrayValues[0,2]);
        PlayerPrefs.SetInt("Float-Bait", arrayValues[0,3]);

        PlayerPrefs.SetInt("Lure-Rod", arrayValues[1,0]);
        PlayerPrefs.SetInt("Lure-Reel", arrayValues[1,1]);
        PlayerPrefs.SetInt("Lure-Line", arrayValues[1,2]);
        PlayerPrefs.SetInt("Lure-Bait", arrayValues[1,3]);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// -1 marks a missing key, so the first read seeds 1000 coins and stores it without calling
    /// Save.
    /// </summary>
    public int readCurrentCoins() {

        int coins = PlayerPrefs.GetInt("Coins", -1);
        if (coins == -1) {
            coins = 1000;
            PlayerPrefs.SetInt("Coins", coins);
        }

        return coins;
    }
    public void writeCurrentCoins(int coins) {

        PlayerPrefs.SetInt("Coins", coins);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The float is truncated toward zero first (2.9 removes 2), and the result is written with no
    /// lower bound.
    /// </summary>
    public void substractCoints(float coinsToSubtract){
        int finalCoins = readCurrentCoins() - (int)coinsToSubtract;
        writeCurrentCoins(finalCoins);
    }

    public int readCurrentLives() {
        
        int lives = PlayerPrefs.GetInt("Lives", -1);
        if (lives == -1) {
            lives = 10;
            PlayerPrefs.SetInt("Lives", lives);
        }

        return lives;
    }
    /// <summary>
    /// A result below zero, which happens when starting from 0, is stored as 10.
    /// </summary>
    public void substractOneLife() {

        int lives = readCurrentLives() - 1;

        if(lives < 0){
            lives = 10;
        }
        
        PlayerPrefs.SetInt("Lives", lives);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Returns [precision, stability, strength, probability] bonuses for mode 0 (float) or 1
    /// (lure), the only row indices of the saved config. Only slots saved as exactly 1 count. Slot
    /// 0 sets precision and adds its stability to index 1, and slots 1 to 3 set indices 1 to 3 from
    /// stability, strength and probability. Because the loop runs downward, the reel's stability is
    /// written before the rod's is added: reel 3 plus rod 5 gives 8.
    /// </summary>
    public float[] addonsForMode(int mode){
        float[] params_ = new float[4];

        int[,] paramsSaved = readCurrentConfig();

        for(int n = 3; n >= 0; n--){

			params_[n] = 0f;
            
            if (paramsSaved[mode,n] == 1){

                ToolData tempObject = Singleton<ScriptUIAnimationsSingleton>.Instance.toolsArrayForFloat[n];

                if (mode == 1){
                    tempObject = Singleton<ScriptUIAnimationsSingleton>.Instance.toolsArrayForLure[n];
                }

                if (n == 0){
                    params_[0] = tempObject.precision;
                    params_[1] += tempObject.stability;
                }else{
                    float value = tempObject.stability;
                    if (n == 2){
                        value = tempObject.strength;

                    }else if (n == 3){
                        value = tempObject.probability;
                    }
					params_[n] = value;
                }
            }
        }
        return params_;
    }

    public void showFishingOnLoad(){
        loadFinishOnLoad = true;
    }

    /// <summary>
    /// Repeats the last session using the fishingArea that goFishing stored in GameManager.
    /// </summary>
    public void goFishingTryAgain() {

        goFishing(Singleton<GameManager>.Instance.fishingArea);
    }

    public void goFishing(int fishingModeIsLure){
        //capturar el momento presente y guardarlo en PlayerPrefs.timeFishing
        string key = "timeFishing";
        System.DateTime value = System.DateTime.Now;
        PlayerPrefs.SetString(key, value.ToString());

        int[,] paramsSaved = readCurrentConfig();
        float[] modifiers = addonsForMode(fishingModeIsLure);

        string notModeForString = (fishingModeIsLure == 0) ? "Float" : "Lure";

        int rodTemp = paramsSaved[fishingModeIsLure, 0] + 1;
        int reelTemp = paramsSaved[fishingModeIsLure, 1] + 1;
        string lineTemp = "White";
        if (paramsSaved[fishingModeIsLure, 2] == 0) {
            lineTemp = "White";
        } else if (paramsSaved[fishingModeIsLure, 2] == 1 && fishingModeIsLure == 0) {
            lineTemp = "Red";
        } else if (paramsSaved[fishingModeIsLure, 2] == 1 && fishingModeIsLure == 1) {
            lineTemp = "Blue";
        }

        int mode = (fishingModeIsLure == 0) ? 0 : 1;
        
        Singleton<GameManager>.Instance.fishingArea = mode;
        Singleton<GameManager>.Instance.rodPrefab = string.Format("{0} Rod {1}", notModeForString, rodTemp);
        Singleton<GameManager>.Instance.reelPrefab = string.Format("{0} Reel {1}", notModeForString, reelTemp);
        Singleton<GameManager>.Instance.linePrefab = string.Format("{0} Line {1}", notModeForString, lineTemp);
        // The format has no placeholder, so the name is always Lure LiplessBaits.
        Singleton<GameManager>.Instance.lurePrefab = string.Format("Lure LiplessBaits", 0);
        Singleton<GameManager>.Instance.stability = 80f + modifiers[1];
        Singleton<GameManager>.Instance.precision = 80f + modifiers[0];
        Singleton<GameManager>.Instance.strength = 80f + modifiers[2];
        Singleton<GameManager>.Instance.probability = 80f + modifiers[3];

        Application.LoadLevel("Loading Scene");
    }
    /// <summary>
    /// With every key deleted, the next coin and lives reads seed 1000 and 10 again.
    /// </summary>
    public void resetDefaults(){

		PlayerPrefs.DeleteAll();
		Singleton<SingletonUserData>.Instance.restoreFromDefaults();
    }

	void desactiveBackground(){
		backgroundWhiteSprite.SetActive(false); 
	}

	/// <summary>
	/// Fades the white background in from transparent over 0.3 s, and goToMap runs as that
	/// finishes.
	/// </summary>
	public void showWhiteBackground(){
		TweenAlpha.Begin(backgroundWhiteSprite, 0, 0);
		backgroundWhiteSprite.SetActive(true);

		TweenAlpha.Begin(backgroundWhiteSprite, 0.3f, 1).delay = 0;
		Invoke("goToMap", 0.3f);
	}
	
	/// <summary>
	/// Fades the background out over 0.5 s and deactivates it through desactiveBackground when
	/// done. Meanwhile it switches to ScreenMap without camera animation, and the camera is
	/// searched for again.
	/// </summary>
	void goToMap(){
		TweenAlpha alpha = TweenAlpha.Begin(backgroundWhiteSprite, 0.5f, 0);
		alpha.delay = 0;
		alpha.eventReceiver = gameObject;
		alpha.callWhenFinished = "desactiveBackground";

		Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenMap"); 
	}

    private List<GameObject> listScreenObjects;

    /// <summary>
    /// particlesMode records the last broadcast mode. Subscribers are called only if at least one
    /// is registered.
    /// </summary>
    public void hideAllParticlesInMenu() {

        particlesMode = 1;
        if (singletonDelegateParticles != null) {
            singletonDelegateParticles(1);    
        }
    }

    public void hideBgParticlesInMenu() {

        particlesMode = 2; 
        if (singletonDelegateParticles != null) {
            singletonDelegateParticles(2);
        }
    }

    public void showAllParticlesInMenu() {
        particlesMode = 0;
        if (singletonDelegateParticles != null) {
            singletonDelegateParticles(0);
        }
    }
    public void showMainParticlesInMenu() {
        particlesMode = 2;
        if (singletonDelegateParticles != null) {
            singletonDelegateParticles(2);
        }
    }

   
}
