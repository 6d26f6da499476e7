/*
 * Holds a UIController singleton: an NGUI component that keeps inspector references to the game's
 * UI objects. On Awake it lays out panels for phone or tablet. It relays button clicks and presses
 * to event subscribers and drives timed tween sequences for result labels, a mission-failed
 * banner, a hint panel gated by a rewarded video, and a stamina bar. Several of these sequences
 * chain into each other through method names passed as strings to Invoke or to a tween's
 * callWhenFinished, so renaming any such target breaks the chain without a compile error. The
 * show/hide coroutines only wait for transitionTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Old UIController, uneeded since graphics are added directly to scene.
/// Kept because other code still references its members.
/// </summary>

public class UIController : MonoBehaviour
{
    #region THINGS WE KEEP FROM THE OLD UICONTROLLER

    #region VARIABLES
    /// <summary>
    /// InitGUI sets this root's manualHeight to 320 on every init.
    /// </summary>
    public UIRoot rootScript;

    public GameObject panelphone;
    public GameObject panelpad;

    /// <summary>
    /// Awake resets this to 0; nothing else in this class writes it.
    /// </summary>
    [HideInInspector]
    public int finalSeconds;
    #endregion

    #region EVENTS
    /// <summary>
    /// Delegate invoked when the GUI mode has changed
    /// </summary>
    /// <param name="newState">The new mode</param>
    public delegate void UIModeChangeEventDelegate(UIMode newState);
    /// <summary>
    /// Raised only by RaiseUIModeChanged, which passes CurrentMode.
    /// </summary>
    public event UIModeChangeEventDelegate ModeChanged;

    public delegate void ButtonEventDelegate(GameObject sender);
    public event ButtonEventDelegate OnClickButton;

    public delegate void ButtonPressEventDelegate(GameObject sender, bool isDown);
    public event ButtonPressEventDelegate OnPressButton;
    #endregion
    #endregion
    #region DEFUNCT VARIABLES
    #region SINGLE_TON

    // Has to be thread safe
    private static object _lock = new object();
    private static UIController _instance;
    /// <summary>
    /// Works like a lazy scene lookup, but if no copy exists it instantiates the prefab from
    /// Resources path "Game Prefabs/UIController" instead of failing. When several copies exist,
    /// whichever FindObjectOfType returned is cached and returned.
    /// </summary>
    public static UIController Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    // Search for existing instance.
                    _instance = (UIController)FindObjectOfType(typeof(UIController));

                    // Check if instance already exists
                    if (FindObjectsOfType(typeof(UIController)).Length > 1)
                        return _instance;

                    // Create new instance if one doesn't already exist.
                    if (_instance == null)
                    {
                        // Need to create a new GameObject to attach the singleton to.
                        GameObject singletonObject = Instantiate(Resources.Load("Game Prefabs/UIController")) as GameObject;
                        singletonObject.name = "(singleton) " + (typeof(UIController)).ToString();

                        // Unity runs the new object's Awake during Instantiate, so InitGUI has
                        // already run on it before _instance is assigned here.
                        _instance = singletonObject.GetComponent<UIController>();
                    }
                }
            }

            return _instance;
        }
    }
    #endregion
    #region PUBLIC INSPECTOR VARS
    
    /////////////////////////////////////////////////////////////////////////////////////////
    // FLOAT
    /////////////////////////////////////////////////////////////////////////////////////////
    public UILabel HookingFloatAttempsLabel;
    /////////////////////////////////////////////////////////////////////////////////////////
    // END FLOAT
    /////////////////////////////////////////////////////////////////////////////////////////

    // Helper variable in order to invoke the event in the inspector
    public UIMode CurrentMode;

    
    /// These are still called in code, so can't delete them.
    
    /////////////////////////////////////////////////////////////////////////////////////////
    // LURE PHASE
    /////////////////////////////////////////////////////////////////////////////////////////
    public GameObject leftArrowCasting;
    public GameObject rightArrowCasting;
    public GameObject noBonusLabel;
    public GameObject goodLabel;
    public GameObject greatLabel;
    public Transform castingBonusArrow;
    /////////////////////////////////////////////////////////////////////////////////////////
    // END LURE PHASE
    /////////////////////////////////////////////////////////////////////////////////////////
    #endregion


    #region PUBLIC SCRIPT VARS
    
    // GUI
    /////////////////////////////////////////////////////////////////////////////////////////
    // FLOAT
    /////////////////////////////////////////////////////////////////////////////////////////
    public GameObject CastingGUI;

    public GameObject MapButton;
    public GameObject goBackMapButton;
    public GameObject sonarButton;
    /////////////////////////////////////////////////////////////////////////////////////////
    // FLOAT
    /////////////////////////////////////////////////////////////////////////////////////////
    public TimerCountDownComponent TimerObject;
    
    /////////////////////////////////////////////////////////////////////////////////////////
    // LURE PHASE
    /////////////////////////////////////////////////////////////////////////////////////////
    public GameObject CastingButton;
    public GameObject CancelCastingButton;
    public GameObject CastingMetres;
    public UILabel CastingMetresLabel;
    public SlingShot castingSlingShot;

    /////////////////////////////////////////////////////////////////////////////////////////
    // END LURE PHASE
    /////////////////////////////////////////////////////////////////////////////////////////


    /////////////////////////////////////////////////////////////////////////////////////////
    // REELING PHASE
    /////////////////////////////////////////////////////////////////////////////////////////
    public GameObject ReelingGUI;
    public Slider reelingSlider;
    public GameObject reelingPushButton;

    public Transform reelingFishDirectionRef;
    public Transform reelingFishDirectionRefPushing;
    public Transform reelingFisherDirectionRefOK;
    public Transform reelingFisherDirectionRefBad;

    public GameObject leftHelpArrow;
    public GameObject rightHelpArrow;

    public ReelButton reelingReelButton;
    public ReelButton castingReelButton;
    /////////////////////////////////////////////////////////////////////////////////////////
    // END REELING PHASE
    /////////////////////////////////////////////////////////////////////////////////////////

    public UISprite warning1;
    public UISprite warning2;

    public UILabel metersCounter;

    /////////////////////////////////////////////////////////////////////////////////////////
    // PAUSE
    /////////////////////////////////////////////////////////////////////////////////////////
    public GameObject PauseGUI;
    public GameObject PauseButton;
    public GameObject Scores;
    /////////////////////////////////////////////////////////////////////////////////////////
    // END PAUSE
    /////////////////////////////////////////////////////////////////////////////////////////
    
    public GameObject FinishScreenGUI;

    //A FINISH SCREEN POR CADA RESOLUCION
    public GameObject FinishScreenGUIiPad;
    
    /////////////////////////////////////////////////////////////////////////////////////////
    // MENU HOOK OR BROKE
    /////////////////////////////////////////////////////////////////////////////////////////
    //Metres Menu
    public UISprite brokenLineLabel;
    public UILabel fishedLabel;
    public UILabel hookedLabel;
    public UILabel exhaustedLabel;

    /////////////////////////////////////////////////////////////////////////////////////////
    // END CURENT GO
    /////////////////////////////////////////////////////////////////////////////////////////
    public Camera uiCamera;
    
    public GameObject missionFailedLabel;

    public GameObject particleWin;

    #endregion

    #region HINT UI
    public GameObject hintInfoGameObject;
    public GameObject hintWomanGameObject;
    public UILabel hintInfoLabel;
    #endregion


    /////////////////////////////////////////////////////////////////////////////////////////
    // MENU HOOK OR BROKE
    /////////////////////////////////////////////////////////////////////////////////////////
    public GameObject bouncingBallUI,bouncingBall,bouncingBallZone;
    
    /////////////////////////////////////////////////////////////////////////////////////////
    // END MENU HOOK OR BROKE
    /////////////////////////////////////////////////////////////////////////////////////////

    public ScriptUIFinishScreen finishScreenManager;


    #region  NEW STAMINA BAR
    public GameObject staminaBarGameObject;
    public UISprite staminaBarSprite;
    #endregion



    #region INTERNAL VARIABLES
    private GameObject currentGUI;
    /// <summary>
    /// EnableLureGUI, EnablePauseGUI, EnableReelingGUI and DisableCurrentUI each wait this many
    /// seconds (0.3 by default); EnableFloatGUI waits a single frame.
    /// </summary>
    public float transitionTime = .3f;

    private List<UISprite> GUIFloatElements;
    private List<UISprite> GUILureElements;
    private List<UISprite> GUIPauseElements;
    private List<UISprite> GUIReelingElements;

    #region SCORE POOL
    private List<UISprite> scoresPool;
    private Vector3 scoresInitPosition;
    #endregion
    #region PAUSE CONTROLLER STUFF

    private PauseScreenMenu _pauseController;
    
    #endregion
    #endregion 



    #region METER COUNTER STUFF
    /// <summary>
    /// Created lazily on CastingMetresLabel's GameObject by ShowMetresIndicatorWithCounter or
    /// StopCounter, so neither of them dereferences null.
    /// </summary>
    protected MetersCounterController metersCounterController;
    #endregion
    #region PUBLIC METHODS
    #region CREATION STUFF
    /// <summary>
    /// InitGUI dereferences many inspector fields, so they must be assigned in the scene or prefab
    /// before this Awake runs.
    /// </summary>
    private void Awake()
    {
        InitGUI();
        finalSeconds = 0;
    }

	/// <summary>
	/// Activates the phone panel and fixes the root height. On a tablet it shrinks four panels to
	/// 80%, shrinks the finish screen to 90% and moves several items. GameObject.Find only returns
	/// active objects, so the four named panels must be active when this runs.
	/// </summary>
	public  void InitGUI() 
	{
		panelphone.SetActive(true);
        rootScript.manualHeight = 320;


        bool isTablet = Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad();
        if (isTablet)
        {
            // Calling .gameObject on a GameObject returns the same object. The scale leaves z at 1
            // and changes only x and y.
            var scalePanel = GameObject.Find("01_CastingGUI").gameObject;
            scalePanel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            scalePanel = GameObject.Find("02_HookingGUI").gameObject;
            scalePanel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            scalePanel = GameObject.Find("03_ReelingGUI").gameObject;
            scalePanel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            scalePanel = GameObject.Find("04_PauseGUI").gameObject;
            scalePanel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            // The finish screen is scaled to 0.9 rather than 0.8 and lifted to y 205.
            finishScreenManager.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            finishScreenManager.gameObject.transform.localPosition = new Vector3(0f, 205f, 0f);

            PauseButton.transform.localPosition = new Vector3(-210f, 112f, 0f);

            warning1.gameObject.transform.localPosition = new Vector3(0f, 202f, 0f);
            warning1.gameObject.transform.localScale = new Vector3(1f, 1.25f, 0f);

            warning2.gameObject.transform.localPosition = new Vector3(0f, 202f, 0f);
            warning2.gameObject.transform.localScale = new Vector3(1f, 1.25f, 0f);

            bouncingBallUI.transform.localPosition = new Vector3(0f, 375f, 0.45f);
        }
        // Each init ends with the hint state reset: sonar button shown, hint objects hidden,
        // Sonar's hint flag cleared.
        restartHintButton();
	}
    #endregion

    #region HIDE/SHOW GUI
    public void ChangeMode(UIMode newMode)
    {
    }
    
    public IEnumerator EnableFloatGUI()
    {
        yield return null;
    }
    public IEnumerator EnableLureGUI()
	{
		yield return new WaitForSeconds(transitionTime);   
	}
	public IEnumerator EnablePauseGUI()
	{
		yield return new WaitForSeconds(transitionTime);
	}
	public void HidePauseGUI()
	{
	}
	public IEnumerator EnableReelingGUI() 
	{
        yield return new WaitForSeconds(transitionTime);  
    }
    public void EnableFinishGUI()
    {
        
    }
    /// <summary>
    /// This reactivates PauseGUI; it does not deactivate the finish screen.
    /// </summary>
    public void DisableFinishGUI()
    {
        PauseGUI.SetActive(true);
    }
    public IEnumerator DisableCurrentUI()
    {
        yield return new WaitForSeconds(transitionTime);        
     }
    #endregion

    #region BUTTONS
    /// <summary>
    /// The null check means a click with no subscribers is ignored instead of throwing.
    /// </summary>
    public void OnClick(GameObject go)
    {
        if (OnClickButton != null)
        {
            OnClickButton(go);
        }
    }

    /// <summary>
    /// isDown is passed to subscribers as received, so subscribers see both the press and the
    /// release.
    /// </summary>
    public void OnPress(GameObject go, bool isDown)
    {
        if (OnPressButton != null)
        {
            OnPressButton(go, isDown);
        }
    }
    #endregion

    private void RaiseUIModeChanged()
    {
        if (ModeChanged != null)
        {
            ModeChanged(CurrentMode);
        }
    }
    /// <summary>
    /// Returns the empty string for any score.
    /// </summary>
    private static string GetSpriteName(GameScore score)
    {
        string spriteName = string.Empty;
        return spriteName;
    }
    /// <summary>
    /// Only waits 0.7 s before finishing.
    /// </summary>
    public IEnumerator ShowScore(GameScore score)
    {
        yield return new WaitForSeconds(0.7f);
    }

    public void ShowMetresIndicatorWithValue(float metres)
    {
        CastingMetresLabel.text = Utils.GetSizeMtsString(metres);
    }

    /// <summary>
    /// Ensures a MetersCounterController exists on the label's object. It shows the counter's
    /// current Distance at once, then hands the counter the game step.
    /// </summary>
    public void ShowMetresIndicatorWithCounter(LevelController2.GameStep step)
    {
        if (metersCounterController == null)
        {
            metersCounterController = CastingMetresLabel.gameObject.AddComponent<MetersCounterController>();
        }
        CastingMetresLabel.text = Utils.GetSizeMtsString(metersCounterController.Distance);
        metersCounterController.currentGameStep = step;
    }

    /// <summary>
    /// Sets the counter's step to NotSet, and creates the counter first if needed so the assignment
    /// never hits null.
    /// </summary>
    public void StopCounter()
    {
        if (metersCounterController == null)
        {
            metersCounterController = CastingMetresLabel.gameObject.AddComponent<MetersCounterController>();
        }

        metersCounterController.currentGameStep = LevelController2.GameStep.NotSet;
    }

    public void HideMetresIndicator()
    {
    }

    public void ShowDismissButton(bool value)
    {
    }
    #endregion
    
    #region DO WE USE THIS?

    /// <summary>
    /// Caches the PauseScreenMenu found on PauseGUI in _pauseController and also returns it.
    /// </summary>
    private PauseScreenMenu lookForPauseController()
    {
        _pauseController = PauseGUI.GetComponent<PauseScreenMenu>();
        return _pauseController;
    }


    /// <summary>
    /// If no object named SlingShotThumb is active, nothing happens, and MapButton is left
    /// untouched as well. Otherwise the thumb fades out over 0.4 s after a 0.7 s delay, and its
    /// LabelDrag child fades out over 0.3 s at once. MapButton's collider is disabled immediately,
    /// so it cannot be tapped while it fades.
    /// </summary>
    public void HideElementsOutOfCasting()
    {
		GameObject slingShotThumb = GameObject.Find("SlingShotThumb");

        if (slingShotThumb != null)
        {
            TweenAlpha.Begin(slingShotThumb, 0.4f, 0.0f).delay = 0.7f;
            TweenAlpha.Begin(slingShotThumb.transform.Find("LabelDrag").gameObject, 0.3f, 0.0f);

            MapButton.GetComponent<BoxCollider>().enabled = false;
            TweenAlpha.Begin(MapButton, 0.4f, 0.0f).delay = 0.7f;
            
        }
    }

    /// <summary>
    /// Reverses the hide with a shorter 0.2 s delay on the thumb, re-enables MapButton's collider
    /// and fades the timer in over 0.3 s, all only when SlingShotThumb is found.
    /// </summary>
    public void ShowElementsOutOfCasting()
    {

		GameObject slingShotThumb = GameObject.Find("SlingShotThumb");

        if (slingShotThumb != null)
        {
            TweenAlpha.Begin(slingShotThumb, 0.4f, 1.0f).delay = 0.2f;
            TweenAlpha.Begin(slingShotThumb.transform.Find("LabelDrag").gameObject, 0.3f, 1.0f);

            MapButton.GetComponent<BoxCollider>().enabled = true;
            TweenAlpha.Begin(TimerObject.gameObject, 0.3f, 1.0f);

        }
    }


    /// <summary>
    /// The finish screen is activated before showDataAboutFishCaptured is called, so that method
    /// runs on an active object.
    /// </summary>
    public void showFinishScreen()
    {
        CastingGUI.SetActive(false);
        finishScreenManager.gameObject.SetActive(true);
        finishScreenManager.showDataAboutFishCaptured();
    }

    public void showPauseButton(bool showOrHide)
    {
        PauseButton.SetActive(showOrHide);
    }

    /// <summary>
    /// Zero-duration tweens snap the label at once to 15x scale and alpha 0. Half a second later,
    /// animateFishedLabelDelayed starts the fade and shrink.
    /// </summary>
    public void animateFishedLabel()
    {
        Debug.Log("animateFishedLabel");
        fishedLabel.gameObject.SetActive(true);
        TweenScale.Begin(fishedLabel.gameObject, 0f, new Vector3(15f,15f,1f));
        TweenAlpha.Begin(fishedLabel.gameObject, 0f, 0f);

        Invoke("animateFishedLabelDelayed", 0.5f);
    }
    /// <summary>
    /// Counted from the original call: the scale tween starts at 0.6 s and lands at 1.0 s. The
    /// alpha tween starts at 0.8 s, ends at 1.1 s, and then calls ParticleFishedLabel by name on
    /// this GameObject.
    /// </summary>
    public void animateFishedLabelDelayed()
    {
        TweenAlpha tween = TweenAlpha.Begin(fishedLabel.gameObject, 0.3f, 1f);
        tween.delay = 0.3f;
        tween.callWhenFinished = "ParticleFishedLabel";
        tween.eventReceiver = this.gameObject;

        TweenScale tween2 = TweenScale.Begin(fishedLabel.gameObject, 0.4f, Vector3.one);
        tween2.delay = 0.1f;
    }
    /// <summary>
    /// Receives the end of the fished fade and has no body, so the fished label stays visible until
    /// HideLabel runs.
    /// </summary>
    private void ParticleFishedLabel()
    {
    }

    /// <summary>
    /// Shows the label immediately and plays the sound and particle, then hides every result label
    /// after 1 s. It does not call animateHookedLabelDelayed.
    /// </summary>
    public void animateHookedLabel()
    {
        Debug.Log("animateFishedLabel");
        hookedLabel.gameObject.SetActive(true);
        AudioManager.Instance.PlayGoodJob();
        ParticleManager.Instance.LaunchParticle("Particle_Casting_Perfect", Vector3.zero, hookedLabel.transform);
        Invoke("HideLabel", 1f);
    }
    /// <summary>
    /// The fade ends at 0.5 s and then calls ParticleHooked, which hides the labels 1 s later,
    /// about 1.5 s after this call.
    /// </summary>
    public void animateHookedLabelDelayed()
    {
        TweenAlpha tween = TweenAlpha.Begin(hookedLabel.gameObject, 0.3f, 1f);
        tween.callWhenFinished = "ParticleHooked";
        tween.eventReceiver = this.gameObject;
        tween.delay = 0.2f;

        TweenScale tween2 = TweenScale.Begin(hookedLabel.gameObject, 0.4f, Vector3.one);
        tween2.delay = 0f;
    }
    private void ParticleHooked()
    {
        Invoke("HideLabel", 1f);
    }

    /// <summary>
    /// Follows the same sequence as animateHookedLabel, applied to the exhausted label.
    /// </summary>
    public void animateExhaustedLabel()
    {
        Debug.Log("animateFishedLabel");
        exhaustedLabel.gameObject.SetActive(true);
        AudioManager.Instance.PlayGoodJob();
        ParticleManager.Instance.LaunchParticle("Particle_Casting_Perfect", Vector3.zero, exhaustedLabel.transform);
        Invoke("HideLabel", 1f);
    }
    public void animateExhaustedLabelDelayed()
    {
        TweenAlpha tween = TweenAlpha.Begin(exhaustedLabel.gameObject, 0.3f, 1f);
        tween.callWhenFinished = "ParticleExhausted";
        tween.eventReceiver = this.gameObject;
        tween.delay = 0.2f;

        TweenScale tween2 = TweenScale.Begin(exhaustedLabel.gameObject, 0.4f, Vector3.one);
        tween2.delay = 0f;
    }
    /// <summary>
    /// Repeats the sound and particle at the end of the exhausted fade, then hides the labels 1 s
    /// later.
    /// </summary>
    private void ParticleExhausted()
    {
        AudioManager.Instance.PlayGoodJob();
        ParticleManager.Instance.LaunchParticle("Particle_Casting_Perfect", Vector3.zero, exhaustedLabel.transform);
        Invoke("HideLabel", 1f);
    }

    /// <summary>
    /// Hides all three labels, whichever one was shown, so an earlier pending call can cut a later
    /// label short. For example, hooked at 0 s schedules a hide at 1 s; if exhausted is shown at
    /// 0.8 s, it disappears at 1 s.
    /// </summary>
    private void HideLabel()
    {
        exhaustedLabel.gameObject.SetActive(false);
        hookedLabel.gameObject.SetActive(false);
        fishedLabel.gameObject.SetActive(false);
    }

    public void hideTimerCountdown()
    {
        TweenAlpha.Begin(TimerObject.gameObject, 0.3f, 0f);
    }

    /// <summary>
    /// The banner fades in from 0.1 s to 0.4 s. A zero-duration tween snaps it to y 300, and it
    /// then slides to y 247 over 0.3 s. The ReasonLabel child fades in from 0.5 s, and
    /// goOutMissionFailed starts the exit at 2.5 s.
    /// </summary>
    public void showMissionFailed()
    {
        Debug.Log("showMissionFailed");
        missionFailedLabel.SetActive(true);
        TweenAlpha tween = TweenAlpha.Begin(missionFailedLabel, 0.3f, 1f);
        tween.delay = 0.1f;
        //title
        TweenPosition.Begin(missionFailedLabel, 0f, new Vector3(0f,300f,0f));
        TweenPosition tween2 = TweenPosition.Begin(missionFailedLabel, 0.3f, new Vector3(0f,247f,0f));
        tween2.delay = 0.1f;
        //line
        TweenAlpha tween3 = TweenAlpha.Begin(missionFailedLabel.transform.Find("ReasonLabel").gameObject, 0.3f, 1f);
        tween3.delay = 0.5f;
        
        Invoke("goOutMissionFailed",2.5f);
    }

    /// <summary>
    /// Both fades reach 0 at 0.3 s, but the banner stays active.
    /// </summary>
    public void goOutMissionFailed()
    {
        TweenAlpha tween = TweenAlpha.Begin(missionFailedLabel, 0.2f, 0f);
        tween.delay = 0.1f;
        TweenAlpha tween2 = TweenAlpha.Begin(missionFailedLabel.transform.Find("ReasonLabel").gameObject, 0.2f, 0f);
        tween2.delay = 0.1f;
    }

    #region HINT METHODS
    public void restartHintButton()
    {
        sonarButton.SetActive(true);
        hintWomanGameObject.SetActive(false);
        hintInfoGameObject.SetActive(false);
        Sonar.Instance.SetHint(false);
    }
    /// <summary>
    /// Once mission progress passes 5, the hint sits behind a rewarded-video popup. Progress 6
    /// opens the popup, while progress 5 shows the hint at once. Only VideoFinished shows the hint;
    /// pressing No or any other action does nothing.
    /// </summary>
    public void checkForHint()
    {
        if (Singleton<SingletonUserData>.Instance.currentMissionProgress > 5)
        {

            VideoPopupModel model = new VideoPopupModel(Localization.instance.Get("HintVideoPopupLabel"), Localization.instance.Get("NO"), Localization.instance.Get("YES"), false, (action) =>
                {

                    switch (action)
                    {
                        case VideoPopupManager.PopupAction.ButtonNoPressed:
                            break;
                        case VideoPopupManager.PopupAction.VideoFinished:
                            ShowHint();
                            break;

                    }


                });

            // The popup is located by its full hierarchy path, so every object on that path must
            // be active and keep its name.
            GameObject.Find("UI Root/Camera/Panel/06_RewardedVideoPopup").GetComponent<VideoPopupManager>().ShowVideoPopup(model);
        }
        else
        {
            ShowHint();
        }
    }

    /// <summary>
    /// Hides the sonar button after 0.3 s and shows the info panel. Past tutorial step 7, the guide
    /// figure fades in from x -300. Otherwise tutorial step 5 is scheduled 1.5 s later, unless a
    /// tutorial is already showing.
    /// </summary>
    void ShowHint()
    {
        Invoke("deactiveButton", 0.3f);
        hintInfoGameObject.SetActive(true);
        if (Singleton<SingletonUserData>.Instance.currentTutorialStep > 7)
        {
            hintWomanGameObject.SetActive(true);
            hintWomanGameObject.transform.localPosition = new Vector3(-300f, 108f, 0f);
            TweenAlpha.Begin(hintWomanGameObject, 0.3f, 1f);
        }
        else
        {
            if(!Singleton<SingletonTutorialManager>.Instance.showingTutorial)
                Invoke("ShowTutorial5", 1.5f);
        }
        // This slide to x -195 is started in both branches, even when the figure stays inactive.
        TweenPosition tweenPositionHint = TweenPosition.Begin(hintWomanGameObject, 0.5f, new Vector3(-195,108f,0f));
        tweenPositionHint.method = UITweener.Method.EaseOut;

        hintInfoGameObject.transform.localPosition = new Vector3(0,160,0);
        TweenAlpha.Begin(hintInfoGameObject, 0f, 0f);
        TweenAlpha tweenHint = TweenAlpha.Begin(hintInfoGameObject, 0.3f, 1f);
        tweenHint.delay = 0.8f;
        
        // The panel, first snapped to y 160 and alpha 0, slides from 0.4 s to 0.8 s to (10, 375)
        // on iPad or (0, 294) elsewhere. It fades in from 0.8 s to 1.1 s.
        TweenPosition tweenPosition = TweenPosition.Begin(hintInfoGameObject, 0.4f,new Vector3(Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()?10f:0f, Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()?375f:294f, 0f));
        tweenPosition.method = UITweener.Method.EaseOut;
        tweenPosition.delay = 0.4f;

        hintInfoLabel.text = Sonar.Instance.GetHint();
        // Setting Sonar's hint flag here is undone only by restartHintButton.
        Sonar.Instance.SetHint(true);
    }

    void ShowTutorial5()
    {
        Singleton<SingletonTutorialManager>.Instance.ShowTutorialWithStep(5);
    }

    private void deactiveButton()
    {
        sonarButton.SetActive(false);
    }

    /// <summary>
    /// The figure is deactivated at 0.5 s, after its 0.3 s fade has finished.
    /// </summary>
    void disappearWoman()
    {
        TweenAlpha.Begin(hintWomanGameObject, 0.3f, 0f);
        Invoke("disappearDesactiveWoman", 0.5f);
    }
    void disappearDesactiveWoman()
    {
        hintWomanGameObject.SetActive(false);
    }
    /// <summary>
    /// The info panel fades out from 0.7 s to 1.1 s but stays active, while the figure fades out at
    /// once.
    /// </summary>
    public void hideHint()
    {
        TweenAlpha tweenhInfo = TweenAlpha.Begin(hintInfoGameObject, 0.4f, 0f);
        tweenhInfo.delay = 0.7f;
        disappearWoman();
    }
    #endregion

    /// <summary>
    /// Treats value as a percentage: width = 12 + 160 × value / 100, floored. 0 gives 12, 50 gives
    /// 92 and 100 gives 172. Nothing clamps value, so 150 gives 252.
    /// </summary>
    public void ApplyValueToStaminaBar(float value)
    {
        float minWidth = 12f;
        float maxWidth = 160f;
        float currentBarWidth = minWidth + maxWidth * value / 100f;

        staminaBarSprite.width = Mathf.FloorToInt(currentBarWidth);

    }
    #endregion
    #endregion
}
