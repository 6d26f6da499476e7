/*
 * Drives the menu's top bar: the star count, the life indicators, two currency labels, a countdown
 * to the next life, and three slide layouts for the bar and its buttons. Start subscribes
 * updateBarUserDataFromDelegate to the user-data change delegate and updateParticles to the
 * particle delegate, and OnDestroy removes both. Each change notification refreshes stars and
 * lives and records how far each currency label is from the stored amount. Update then closes that
 * gap frame by frame. Update also ticks the lives timer while the user-data starttiming flag is
 * set, and replays coin then life particles every few seconds unless they have been stopped.
 */
using System;
using UnityEngine;

public class RedBarParentManager : MonoBehaviour {

    #region VARIABLES

    /// <summary>
    /// Holds the last layout applied by changeStatusTo, and a repeated request for the same value
    /// is ignored. Hidden is 1, so the default value 0 matches no member: unless it is set in the
    /// Inspector, the first call always animates.
    /// </summary>
    public WhiteBarStatus       currentStatus;

    //groups variables
    public bool showBackButton  = false;
    public GameObject           backButton;
    public GameObject           buttonOptions;
    public GameObject           buttonGameCenter;

    //GameObjects on the screen
    public GameObject           parentLeftGameObject;
    public GameObject           coinIndicatorParent;
    public GameObject           labelLevel;
    public GameObject           lifeIndicatorParent;
    public GameObject           moneyIndicatorParent;

    public GameObject           confirmRefillComponent;

    public UILabel              levelLabel;
    public UISprite             levelIndicator;

    //currency
    public UILabel              labelPremiumMoney;
    public UILabel              labelFreeMoney;

    //Lives
    public GameObject[]         lifeIndicatorArray;

    public ConfirmComponent     componentAlert;
    public DailyRewardComponent componentDaily;

    public GameObject           timerGameobject;
    public UILabel              timerGameobjectLabel;

    public enum WhiteBarStatus {
        Hidden = 1,
        BackButton,
        NormalStatus
    };

    #endregion

    #region PRIVATE VARIABLES

    /// <summary>
    /// This is the number of indicators walked by manageNumberOfLives, so lifeIndicatorArray needs
    /// at least this many entries. It is also the lives count at which the timer hides and a refill
    /// is refused.
    /// </summary>
    private const int               MAXLIVES                    = 10;

    /// <summary>
    /// Set to the stored amount minus the label value at the last change notification. A non-zero
    /// value means the label is still counting, and its sign gives the direction. It is not reduced
    /// per frame, so it fixes the step size for the whole count.
    /// </summary>
    private int                     updatingFreeCurrency        = 0;
    private int                     updatingPremiumCurrency     = 0;
    public bool                     starttiming                 = false;

    #endregion

    #region UNITY METHODS

    /// <summary>
    /// The timer stays hidden until manageNumberOfLives sees fewer than MAXLIVES lives.
    /// </summary>
    void Awake() {
        if (timerGameobject != null) {
            timerGameobject.gameObject.SetActive(false);
        }
        recalculatePositionsByScreenSize();
    }

    // Use this for initialization
    void Start () {

        Singleton<SingletonUserData>.Instance.singletonUserDataDelegate += updateBarUserDataFromDelegate;
        Singleton<ScriptUIAnimationsSingleton>.Instance.singletonDelegateParticles += updateParticles;
        // Calling the handler computes deltas from whatever the labels hold, and their texts must
        // parse as integers. updateCurrencies then snaps the labels to the stored amounts, so the
        // first Update overshoots by one step, lands within range and ends the count instead of
        // animating on load.
        updateBarUserDataFromDelegate();
        updateCurrencies();

        componentAlert.gameObject.SetActive(false);

        nextUsage = Time.time + interval;
    }
    public ParticleSystem particleSystemForLives;
    public ParticleSystem particleSystemForCoins;
    private bool _stopParticlesMode = false;
    private float nextUsage;
    void Update() {
        if (updatingFreeCurrency != 0) {
            // The step size spreads the initial gap over about secondsToAnimateCoins at 60 frames
            // per second. A gap of 500 gives 500 / 0.85 / 60 ≈ 9.8, rounded to 10 per frame, or
            // about 50 frames. A gap of 25 or less rounds to 0 and is snapped at once by the check
            // below.
            int steps = (int)Mathf.Abs(Mathf.Round(updatingFreeCurrency / ( secondsToAnimateCoins ) / 60));

            if (updatingFreeCurrency > 0) {
                labelFreeMoney.text = (int.Parse(labelFreeMoney.text) + steps).ToString();
            }else{
                labelFreeMoney.text = (int.Parse(labelFreeMoney.text) - steps).ToString();
            }
            
            // Once the label is within one step, it snaps to the exact stored value, which also
            // absorbs the overshoot of the last step.
            if (Mathf.Abs(Singleton<SingletonUserData>.Instance.currentFreeMoney - int.Parse(labelFreeMoney.text)) <= steps || steps == 0) {
                labelFreeMoney.text = Singleton<SingletonUserData>.Instance.currentFreeMoney.ToString();
                updatingFreeCurrency = 0;
            }
        }

        if (updatingPremiumCurrency != 0) {
            int steps = (int)Mathf.Abs(Mathf.Round(updatingPremiumCurrency / (secondsToAnimateCoins) / 60));

            if (updatingPremiumCurrency > 0) {
                labelPremiumMoney.text = (int.Parse(labelPremiumMoney.text) + steps).ToString();
            }
            else {
                labelPremiumMoney.text = (int.Parse(labelPremiumMoney.text) - steps).ToString();
            }

            if (Mathf.Abs(Singleton<SingletonUserData>.Instance.currentPremiumMoney - int.Parse(labelPremiumMoney.text)) <= steps || steps == 0) {
                labelPremiumMoney.text = Singleton<SingletonUserData>.Instance.currentPremiumMoney.ToString();
                updatingPremiumCurrency = 0;
            }
        }


        // Shows the time left until the alerts manager's dateTimeToAddLive as minutes and seconds.
        // Fractions are truncated, so 125.9 seconds left shows 02:05.
        if (Singleton<SingletonUserData>.Instance.starttiming && timerGameobject != null){

            System.DateTime cTime = DateTime.Now;
            float secondsLeft = (float)(Singleton<SingletonAlertsManager>.Instance.dateTimeToAddLive.Subtract(cTime).TotalSeconds);

            int iSeconds = (int)secondsLeft;
            int _min, _seg;
            _min = (Mathf.FloorToInt(iSeconds/60f));
            _seg = iSeconds - _min * 60;
            string _ms = string.Format(_min.ToString("D2") + ":" + _seg.ToString("D2"));

            timerGameobjectLabel.text = _ms;
        }

        // Every interval seconds this starts the coin particles, and playParticlesCoins schedules
        // the life particles 1.5 seconds later.
        if (Time.time > nextUsage)
        {
            nextUsage = Time.time + interval;
            
            playParticlesCoins();
        }
    }
    private float secondsToAnimateCoins  = 0.85f;
    private float interval = 5.0f;
    private void playParticlesCoins(){
        if (particleSystemForCoins != null && !_stopParticlesMode){
            particleSystemForCoins.Play();
            Invoke("playParticlesLives", 1.5f);
        }
    }

    private void playParticlesLives() {
        if (particleSystemForLives != null && !_stopParticlesMode) {
            particleSystemForLives.Play();
        }
    }


    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Hidden fades the bar out and moves it to y 180 instantly. NormalStatus first fades the bar
    /// in and slides it to y 140 if it was Hidden, then brings the back, options and game-center
    /// buttons to y 0 with 0.2 s staggered delays. BackButton lifts the options and game-center
    /// buttons to y 45 and slides the back button to x -205, also staggered.
    /// </summary>
    public void changeStatusTo (WhiteBarStatus  newStatus){

       if (currentStatus == newStatus) {
           return;
       }

       if (newStatus == WhiteBarStatus.Hidden) {

           TweenAlpha alpha = TweenAlpha.Begin(gameObject, 0f, 0f);
           TweenPosition position = TweenPosition.Begin(gameObject, 0f, new Vector3(0f, 180, ScriptUIAnimationsSingleton.zAfterClouds));
           
           position.method = UITweener.Method.EaseInOut;

       } else if (newStatus == WhiteBarStatus.NormalStatus) {

           if (currentStatus == WhiteBarStatus.Hidden) {
               TweenAlpha alpha = TweenAlpha.Begin(gameObject, 0.15f, 1f);
               TweenPosition position = TweenPosition.Begin(gameObject, 0.3f, new Vector3(0f, 140f, ScriptUIAnimationsSingleton.zAfterClouds));
               position.method = UITweener.Method.EaseInOut;
           }

           TweenPosition backButtonPosition = TweenPosition.Begin(backButton, 0.3f, new Vector3(-320f, 0, ScriptUIAnimationsSingleton.zAfterClouds));
           backButtonPosition.delay = 0f;

           TweenPosition optionsButtonPosition = TweenPosition.Begin(buttonOptions, 0.3f, new Vector3(-222f, 0, ScriptUIAnimationsSingleton.zAfterClouds));
           optionsButtonPosition.delay = 0.2f;

           TweenPosition gamecenterButtonPosition = TweenPosition.Begin(buttonGameCenter, 0.3f, new Vector3(-188f, 0, ScriptUIAnimationsSingleton.zAfterClouds));
           gamecenterButtonPosition.delay = 0.4f;
       
       } else if (newStatus == WhiteBarStatus.BackButton) {

           TweenPosition optionsButtonPosition     = TweenPosition.Begin(buttonOptions,        0.3f, new Vector3(-222, 45, ScriptUIAnimationsSingleton.zAfterClouds));
           TweenPosition gamecenterButtonPosition  = TweenPosition.Begin(buttonGameCenter,     0.3f, new Vector3(-188, 45, ScriptUIAnimationsSingleton.zAfterClouds));
           gamecenterButtonPosition.delay = 0.2f;
           
           TweenPosition backButtonPosition        = TweenPosition.Begin(backButton,           0.3f, new Vector3(-205, 0, ScriptUIAnimationsSingleton.zAfterClouds));
           backButtonPosition.delay = 0.4f;
       }

       currentStatus = newStatus;
   }

    public void updateBarUserData(){
        if (levelLabel != null) {
            
            int numStars = Singleton<SingletonUserData>.Instance.currentStars;
            levelLabel.text = numStars.ToString();
        }
        manageNumberOfLives();
    }

    private float _fillAmount = -1f;


   /// <summary>
   /// Sets both labels straight to the stored amounts with no counting, and leaves the pending
   /// deltas as they are.
   /// </summary>
   private void updateCurrencies(){
       if (labelFreeMoney != null && labelPremiumMoney.text != null) {

           labelPremiumMoney.text = Singleton<SingletonUserData>.Instance.currentPremiumMoney.ToString();
           labelFreeMoney.text    = Singleton<SingletonUserData>.Instance.currentFreeMoney.ToString();
       }
   }

   private void recalculatePositionsByScreenSize(){

       float aspect = Camera.main.aspect;

       if (aspect == 1.777777778f){ //iPhone 5
       }
       else if (aspect == 1.5f){ //iPhone 3
           
       }
   }

   /// <summary>
   /// Handler for the user-data change delegate. For each currency it records the stored amount
   /// minus the current label value. For example, a label at 1000 with 1200 stored gives 200, and
   /// Update counts up from there. A notification that arrives mid-count restarts from wherever the
   /// label has reached.
   /// </summary>
   public void updateBarUserDataFromDelegate () {

       updateBarUserData();

       if (labelFreeMoney != null && labelPremiumMoney.text != null) {
           
           updatingFreeCurrency = Singleton<SingletonUserData>.Instance.currentFreeMoney - int.Parse(labelFreeMoney.text);
           updatingPremiumCurrency = Singleton<SingletonUserData>.Instance.currentPremiumMoney - int.Parse(labelPremiumMoney.text);
       }
    }

   /// <summary>
   /// Holds the lives count from the last pass. The starting value of -1 makes the first pass
   /// always run.
   /// </summary>
   private int oldLivesActivated = -1;

    /// <summary>
    /// Redraws only when the lives count has changed. All MAXLIVES indicators are first made opaque
    /// instantly, then each one at an index at or above the lives count is faded out; a negative
    /// count hides them all. The second argument of TweenAlpha.Begin is a duration, so the
    /// indicator just lost on a decrease fades over 0.7 s while the others switch instantly.
    /// Example: lives drop from 5 to 4, so indices 9 to 4 hide and index 4 fades.
    /// </summary>
    private void manageNumberOfLives(){

        int livesActivated = Singleton<SingletonUserData>.Instance.currentLives;
        
        if (oldLivesActivated == livesActivated) {
            return;
        }

        for (int indexLife = MAXLIVES; indexLife > 0; indexLife--) {
            GameObject currentSprite = lifeIndicatorArray[indexLife - 1];
            TweenAlpha alpha = TweenAlpha.Begin(currentSprite, 0f, 1f);
        }

        for (int indexLife = MAXLIVES; indexLife > Mathf.Max(livesActivated, 0); indexLife--) {
            GameObject currentSprite = lifeIndicatorArray[indexLife - 1];
            float delay = 0f;
            if ((indexLife - 1) == livesActivated && oldLivesActivated > livesActivated) {
                delay = 0.7f;
            }
            TweenAlpha alpha = TweenAlpha.Begin(currentSprite, delay, 0f);
        }

        oldLivesActivated = livesActivated;

        if (timerGameobject == null) {
            return;
        }

        // Below full lives with the timer not yet shown: reset it instantly to the origin and to
        // transparent, then slide it to y -22 and fade it in. The PageControl object, if found by
        // name, moves to y 100. starttiming is set so Update starts ticking the label.
        if (livesActivated < MAXLIVES && !timerGameobject.activeSelf ) {
            timerGameobject.SetActive(true);

            TweenPosition test      = TweenPosition.Begin(timerGameobject, 0f, Vector3.zero);
            TweenAlpha testAlpha    = TweenAlpha.Begin(timerGameobject, 0f, 0f);

            TweenPosition position  = TweenPosition.Begin(timerGameobject, 0.2f, new Vector3(0f, -22f, 0f));
            position.method = UITweener.Method.EaseOut;
            position.delay = 0.2f;
            
            TweenAlpha alpha        = TweenAlpha.Begin(timerGameobject, 0.3f, 1f);
            alpha.delay = 0.1f;

            var pageControl = GameObject.Find("PageControl");
            if (pageControl != null) {
                TweenPosition positionPaging = TweenPosition.Begin(pageControl, 0.2f, new Vector3(-3f, 100f, 0f));
                positionPaging.method = UITweener.Method.EaseOut;
                positionPaging.delay = 0.2f;
            }

            Singleton<SingletonUserData>.Instance.starttiming = true;

        }else if (livesActivated >= MAXLIVES) {

            // At full lives, a visible running timer slides back to the origin and fades out, and
            // finishedTimerObject deactivates it when the slide ends. PageControl returns to y
            // 115. starttiming is cleared even if the timer was already hidden.
            if (Singleton<SingletonUserData>.Instance.starttiming && timerGameobject.activeSelf){

                TweenPosition position              = TweenPosition.Begin(timerGameobject, 0.2f, Vector3.zero);
                position.method = UITweener.Method.EaseOut;
                position.delay = 0.2f;
                position.eventReceiver = gameObject;
                position.callWhenFinished = "finishedTimerObject";

                TweenAlpha alpha                    = TweenAlpha.Begin(timerGameobject, 0.3f, 0f);
                alpha.delay = 0.2f;

                var pageControl = GameObject.Find("PageControl");
                if (pageControl != null) {
                    TweenPosition positionPaging        = TweenPosition.Begin(pageControl, 0.2f, new Vector3(-3f, 115f, 0f));
                    positionPaging.method = UITweener.Method.EaseOut;
                    positionPaging.delay = 0.2f;
                }

            }

            Singleton<SingletonUserData>.Instance.starttiming = false;
        }


    }

    private void finishedTimerObject() {
        timerGameobject.SetActive(false);
    }


    void OnDestroy() {
        if (Singleton<SingletonUserData>.Instance != null && Singleton<SingletonUserData>.Instance.singletonUserDataDelegate != null) {
            Singleton<SingletonUserData>.Instance.singletonUserDataDelegate -= updateBarUserDataFromDelegate;
        }
        if (Singleton<ScriptUIAnimationsSingleton>.Instance != null && Singleton<ScriptUIAnimationsSingleton>.Instance.singletonDelegateParticles != null) {
            Singleton<ScriptUIAnimationsSingleton>.Instance.singletonDelegateParticles -= updateParticles;
        }
    }

    #endregion

    #region BUTTON CALLBACK

    /// <summary>
    /// refillLives is matched exactly and checked first. Below MAXLIVES it shows the user-data
    /// singleton's not-enough-lives alert, at exactly MAXLIVES it shows an informational alert, and
    /// above MAXLIVES nothing happens. Otherwise, a name containing confirm goes to the confirm
    /// alert, and only after that is a name containing daily sent to the daily reward component.
    /// </summary>
    public void BtnPressed(string buttonName) {

        Debug.Log("BtnPressed inside RedBarParent" + buttonName);

        if (buttonName == "refillLives"){

            if (Singleton<SingletonUserData>.Instance.currentLives < MAXLIVES) {
                Singleton<SingletonUserData>.Instance.showAlertNotEnoughLives();
            } else if (Singleton<SingletonUserData>.Instance.currentLives == MAXLIVES) {
                componentAlert.showAlertConfirmComponent(ConfirmComponent.Type.Inform, Localization.instance.Get("You don't need to refill action points!"));
            }

        }
        else if (buttonName.Contains("confirm")){
            componentAlert.manageClickedButton(buttonName);
        }
        else if (buttonName.Contains("daily")) {
            componentDaily.manageClickedButton();
        }
    }
    #endregion


    /// <summary>
    /// Mode 0 re-enables the periodic bursts and restarts the interval, so the next burst is a full
    /// interval away. Any other mode stops both systems at once and blocks later bursts, including
    /// a life burst already scheduled by Invoke.
    /// </summary>
    void updateParticles(int mode) {
        
        if (mode == 0) {
            _stopParticlesMode = false;
            nextUsage = Time.time + interval;
        }else{

            if (particleSystemForCoins != null) {
                particleSystemForCoins.Stop();
            }
            if (particleSystemForLives != null) {
                particleSystemForLives.Stop();
            }
            _stopParticlesMode = true;
        }
    }
}
