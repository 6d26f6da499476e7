/*
 * Controls one mission spot marker: it dims unavailable spots and turns off their tap collider,
 * and for the flagged spot runs a waving flag, a bobbing dot tween and a repeating wind effect.
 * setAvailableZone is the entry point and starts or stops the other three parts. oddIteration
 * carries state between wind callbacks, and animationMove holds the running dot tween so
 * StopDotAnimate can halt it.
 */
using UnityEngine;

public class MissionSpotController : MonoBehaviour {

	public delegate void MissionSpotControllerDelegate();
	public MissionSpotControllerDelegate missionSpotControllerDelegate;
	public bool currentSpot;

	public UILabel MissionLabel;
	public UISprite MissionSprite;
	public UISpriteAnimation MissionSpriteAnimation;

	UITweener animationMove;
	private float initialYToAnimate = -5f;
	private float offsetToAnimate = 20f;

	private bool oddIteration;

	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}

	public void setAvailableZone(bool available, bool flagging){
		// A zero duration applies the alpha at once, so an unavailable spot stays visible but
		// dimmed to 0.7 rather than hidden.
		TweenAlpha.Begin(gameObject,0f,available?1f:0.7f);

		gameObject.GetComponent<BoxCollider>().enabled = available;

		currentSpot = flagging;
		StopDotAnimate();
		if(currentSpot){ //si estas en ese spot
			StartFlagging();
			StartDotAnimate();
			StartWindMode();
		}else{
			StopFlagging();
			StopDotAnimate();
		}
	}

	void StartWindMode(){
		// Cancelling first stops repeated calls from stacking schedules; the random start (0.5 to
		// 2.5 s) and period (3 to 5 s) give each spot its own timing.
		CancelInvoke("animateWind");
		InvokeRepeating("animateWind",0.5f+Random.Range(0f,2f),3f + Random.Range(0f,2f));
	}

	private void animateWind(){
		if(MissionSpriteAnimation == null){
			return;
		}
		// Calls alternate: one picks 25 to 54 fps (the int Random.Range excludes 30), the next
		// returns to 24.
		MissionSpriteAnimation.framesPerSecond = !oddIteration?25+Random.Range(0,30):24;
		oddIteration = !oddIteration;
	}

	void StartFlagging(){
		if(MissionSpriteAnimation!=null){
			MissionSpriteAnimation.enabled = true;
			MissionSpriteAnimation.Reset();
		}
	}

	void StopFlagging(){
		if(MissionSpriteAnimation!=null){
			MissionSpriteAnimation.enabled = false;
			MissionSprite.spriteName = "FlagBlueStatic";
			MissionSprite.MarkAsChanged();
		}
	}
		
	void moveWaveScalingAndFading(GameObject currentWave){
		TweenScale.Begin(currentWave,0f, Vector3.zero );
		TweenAlpha.Begin(currentWave,0f,1f);
		TweenScale scaleTween = TweenScale.Begin(currentWave,2.4f, new Vector3(0.4f,0.4f,0.4f) );
		scaleTween.method = UITweener.Method.EaseOut;
		TweenAlpha.Begin(currentWave,2.4f,0f);

	}

	void StartDotAnimate(){
		Debug.Log("StartDotAnimate");
		// Resetting y to -10 first means the ping-pong always runs between -10 and -8, whatever
		// position a previous tween left.
		MissionSprite.gameObject.transform.localPosition =new Vector3(0f,-10f,0);
		if(MissionSprite.gameObject.GetComponent<TweenPosition>()!=null){
			MissionSprite.gameObject.GetComponent<TweenPosition>().enabled = false;
		}
		Vector3 toPosition = MissionSprite.gameObject.transform.localPosition;
		toPosition.y = -8;
		TweenPosition tween = TweenPosition.Begin(MissionSprite.gameObject,0.4f,toPosition);
		tween.method = UITweener.Method.EaseInOut;
		tween.style = UITweener.Style.PingPong;
		animationMove = tween;
		MissionSprite.gameObject.GetComponent<TweenPosition>().enabled = true;
	
	}

	public void StopDotAnimate(){
		if(animationMove!=null){
			animationMove.enabled = false;
			animationMove = null;
		}
	}

	void Destroy(){
		CancelInvoke("animateWind");
	}
}
