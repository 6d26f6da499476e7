/*
 * Prepares the menu scene on load. Awake keeps the screen awake, caps the frame rate at 60, starts
 * in-app purchases and activates the white bar. On iPad-shaped screens it also shrinks the bar and
 * narrows the 3D GUI camera viewport. It then registers the bar and background with the UI
 * animations singleton and rebuilds the alert timers. Start opens the map or the intro screen
 * depending on that singleton's showMenu flag.
 */
using UnityEngine;

public class ScriptUIBackground : MonoBehaviour {

    public GameObject WhiteBarParent;
    public GameObject WhiteBarParentPad;
    public GameObject WhiteBackground;

	void Awake () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;

        Singleton<SingletonInAppManager>.Instance.InitializeInapps();

        Singleton<ScriptUIAnimationsSingleton>.Instance.DisableOtherPlatformsScene("ScreenIntro");

        WhiteBarParent.SetActive(true);


        if (Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()) {
            WhiteBarParent.transform.localScale = new Vector3(0.75f, 0.75f, 1);

            var camera = GameObject.Find("3DGuiCamera").GetComponent<Camera>();
            camera.rect = new Rect(0.36f, 0.19f, 0.64f, 0.7f);
           
        }

       

        // This must happen before Start, because SetCurrentScreen reaches the bar's
        // RedBarParentManager through mainWhiteBar.
        Singleton<ScriptUIAnimationsSingleton>.Instance.mainWhiteBar = WhiteBarParent;
        Singleton<ScriptUIAnimationsSingleton>.Instance.backgroundWhiteSprite = WhiteBackground;

        Singleton<SingletonAlertsManager>.Instance.DestroyAlerts();
        Singleton<SingletonAlertsManager>.Instance.CreateTimerLives();
    }
	
	// Use this for initialization
	void Start () {

        if (Singleton<ScriptUIAnimationsSingleton>.Instance.showMenu) {
            Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenMap", false);
        }
        else {
            Singleton<ScriptUIAnimationsSingleton>.Instance.SetCurrentScreen("ScreenIntro", false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   





}
