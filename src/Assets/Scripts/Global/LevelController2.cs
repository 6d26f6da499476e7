/*
 * Drives the fishing level through its four mini-game screens. Awake makes sure each screen exists
 * and is hidden. Start initialises the screens, launches the initial step and subscribes to their
 * win and gameover events, which move play from casting to hooking to reeling to ending.
 * LaunchScreen is the single switch point: it stops and hides the current screen, shows the next
 * and tells it which step came before. SendData forwards data between screens.
 */
using UnityEngine;

public class LevelController2 : MonoBehaviour {

   #region SINGLETON PATTERN

    private static LevelController2 _instance;
    private static object _lock = new object();

    public static LevelController2 Instance
    {
        get{
            lock(_lock)
            {
                // Falls back to a scene object named "0 - LevelController"; nothing is created
                // here, so this can return null.
                if (_instance == null)
                {
					// Search for existing instance.
					_instance = (LevelController2) FindObjectOfType(typeof(LevelController2));
					// Check if more than one instance of singleton exists
					if (FindObjectsOfType(typeof(LevelController2)).Length > 1)
					{
						return _instance;
					}
					if(_instance == null)
					{                        
						GameObject singleton = GameObject.Find("0 - LevelController");
						if (singleton != null) _instance = singleton.GetComponent<LevelController2>();
					}
                }
                
                return _instance;
            }
        }
    }

    #endregion

    public CastingMiniGame castingScreen;
    public HookingMiniGame hookingScreen;
    public ReelingMiniGame reelingScreen;
    public EndingMiniGame endingScreen;

    protected AbstractMiniGame currentScreen;
    
    public enum GameStep
    {
        Casting,
        Hooking,
        Reeling,
        Ending,
        NotSet
    }
    public GameStep initialGameStep;
    protected GameStep currentGameStep;
    protected GameStep lastGameStep;

    public CommonData CommonData;
    public bool InitCastingOnStart = true;
    public bool InitHookingOnStart = true;
    public bool InitReelingOnStart = true;
    public bool InitEndingOnStart = true;
    
    void Awake () {
        // Screens not assigned in the inspector are instantiated from Resources/ScreensPrefabs.
        // All are then deactivated so that only LaunchScreen shows one.
        if ( castingScreen == null ) castingScreen =  Instantiate( Resources.Load( "ScreensPrefabs/CastingMiniGame" ) as GameObject ).GetComponent<CastingMiniGame>();
        if ( hookingScreen == null ) hookingScreen =  Instantiate( Resources.Load( "ScreensPrefabs/HookingMiniGame" ) as GameObject ).GetComponent<HookingMiniGame>();
        if ( reelingScreen == null ) reelingScreen =  Instantiate( Resources.Load( "ScreensPrefabs/ReelingMiniGame" ) as GameObject ).GetComponent<ReelingMiniGame>();
        if ( endingScreen == null ) endingScreen =  Instantiate( Resources.Load( "ScreensPrefabs/EndingMiniGame" ) as GameObject ).GetComponent<EndingMiniGame>();

        if ( castingScreen != null ) castingScreen.gameObject.SetActive( false );
        if ( hookingScreen != null ) hookingScreen.gameObject.SetActive( false );
        if ( reelingScreen != null ) reelingScreen.gameObject.SetActive( false );
        if ( endingScreen != null ) endingScreen.gameObject.SetActive( false );

        Application.targetFrameRate = 60;
        BlurController.Instance.BlurIsEnabled (false);
    }
    
    void Start () {
        InitControllers();
        LaunchScreen( initialGameStep );
        
        if ( castingScreen != null )
        {
            castingScreen.onWinEvent += HandleonWinCastingEvent;
        }
        if ( hookingScreen != null )
        {
            hookingScreen.onWinEvent += HandleonWinHookingEvent;
            hookingScreen.onGameoverEvent += HandleonGameoverHookingEvent;
        }
        if ( reelingScreen != null )
        {
            reelingScreen.onWinEvent += HandleonWinReelingEvent;
            reelingScreen.onGameoverEvent += HandleonGameoverReelingEvent;
        }
        
    }
    /// <summary>
    /// A hooking gameover goes straight to the ending screen.
    /// </summary>
    private void HandleonGameoverHookingEvent()
    {
        Debug.Log ("Hooking Gameover. Launching Casting");
        LaunchScreen(GameStep.Ending);
    }
    private void HandleonWinCastingEvent()
    {
        Debug.Log ("Casting Win. Launching Hooking");
        AnalyticsManager.Instance.currentMissionCastedTime = AnalyticsManager.Instance.GetNowTimestampInSeconds();

        LaunchScreen(GameStep.Hooking);
    }

    private void HandleonWinHookingEvent()
    {
        Debug.Log ("Hooking Win. Launching Reeling");
        LaunchScreen(GameStep.Reeling);
    }
    
    private void HandleonWinReelingEvent()
    {
        Debug.Log ("Reeling Win. Launching Ending");
        LaunchScreen(GameStep.Ending);
    }
    
    private void HandleonGameoverReelingEvent()
    {
        Debug.Log ("Reeling Gameover. Launching Ending");
        LaunchScreen(GameStep.Ending);
    }


    /// <summary>
    /// Removes the same handlers Start added, so the screens no longer call this controller after
    /// it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if ( castingScreen != null )
        {
            castingScreen.onWinEvent -= HandleonWinCastingEvent;
        }
        if ( hookingScreen != null )
        {
            hookingScreen.onWinEvent -= HandleonWinHookingEvent;
            hookingScreen.onGameoverEvent -= HandleonGameoverHookingEvent;
        }
        if ( reelingScreen != null )
        {
            reelingScreen.onWinEvent -= HandleonWinReelingEvent;
            reelingScreen.onGameoverEvent -= HandleonGameoverReelingEvent;
        }
    }
    
    void InitControllers()
    {
 

        if ( castingScreen != null && InitCastingOnStart ) castingScreen.InitController();
        if ( hookingScreen != null && InitHookingOnStart ) hookingScreen.InitController();

        // Mission parameters load after the hooking screen's init because LoadMissionParameters
        // reads hookingScreen.Parameters, and before reeling and ending are initialised.
        CurrentMissionController.Instance.LoadMissionParameters();

        if ( reelingScreen != null && InitReelingOnStart ) reelingScreen.InitController();
        if ( endingScreen != null && InitEndingOnStart ) endingScreen.InitController();
    }

    /// <summary>
    /// NotSet has no screen: it logs and returns null. LaunchScreen uses the result without a
    /// check, so callers must pass one of the four real steps.
    /// </summary>
    AbstractMiniGame getCurrentScreen (GameStep gs)
    {
        if ( gs == GameStep.Casting ) return castingScreen;
        if ( gs == GameStep.Hooking ) return hookingScreen;
        if ( gs == GameStep.Reeling ) return reelingScreen;
        if ( gs == GameStep.Ending ) return endingScreen;
        
        Debug.LogError( "Pantalla no esperada "+gs.ToString() );
        return null;
    }
    //Devolver current screen para Analytics para saber en que mini juego se perdio el usuario
    public int GetCurrentScreen()
    {
        // Codes 1 to 4 follow the step order from Casting to Ending; 0 stands for NotSet.
        switch(currentGameStep){
        case GameStep.Casting:
            return 1;
        case GameStep.Hooking:
            return 2;
        case GameStep.Reeling:
            return 3;
        case GameStep.Ending:
            return 4;
        default:
            return 0;
        }
    }
    
    void LaunchScreen( GameStep gs )
    {
        // currentGameStep starts at the enum default, Casting, so the first launch reports Casting
        // as the last step even when initialGameStep is Reeling.
        lastGameStep = currentGameStep;
        // Stop receives the step being launched, so the outgoing screen knows where play goes
        // next.
        StopScreen(gs); // En el primer lanzamiento no se para nada, aunque estuvieran encendidas
        
        currentGameStep = gs;
        
        currentScreen = getCurrentScreen(currentGameStep);
        currentScreen.gameObject.SetActive( true );
        
        // The screen is activated before Launch so it runs on an active GameObject, and it is
        // given the previous step.
        currentScreen.Launch( lastGameStep );
    }
    
    void StopScreen( GameStep nextState )
    {
        if ( currentScreen == null ) return;// No Screen to stop
        
        currentScreen.Stop( nextState );
        currentScreen.gameObject.SetActive( false );
        currentScreen = null;
    }
    
    public void RestartGame()
    {
        // Unpauses and destroys the line renderer object before returning to Casting; the current
        // screen is stopped with Casting as its next step.
        PauseManager.Instance.isPause = false;
        Destroy( LineRendererController.Instance.gameObject );
        LaunchScreen(GameStep.Casting);
    }
    
    public void SendData( GameStep from, GameStep to, CommonReferences refs  )
    {
        // Routes refs to the ReceiveData of the destination step's screen, tagged with the sender.
        // NotSet matches no case, so the data is dropped.
        switch ( to )
        {
        
        case GameStep.Casting:
            castingScreen.ReceiveData( from, refs );
            break;
        case GameStep.Hooking:
            hookingScreen.ReceiveData( from, refs );
            break;
        case GameStep.Reeling:
            reelingScreen.ReceiveData( from, refs );
            break;
        case GameStep.Ending:
            endingScreen.ReceiveData( from, refs );
            break;
        }
        
    }
}
