/*
 * Runs the title screen: the white band fades in over 2.5 s, and after 1.5 s the logo and start
 * prompt fade in. The start prompt then blinks forever through LoopAlpha, which reschedules
 * itself. EndScreen removes the prompt's tweens and cancels both pending Invokes so the blinking
 * stops, then hides the parent object. The white bar is reported as hidden.
 */
using UnityEngine;

//DEPRECATED
public class ScriptUIScreen1 : AbstractScreenMenu
{
	public GameObject whiteBandObject;
	
	public GameObject logoObject;
	
	public GameObject startObject;
	
	public GameObject parentGameObject;
	
	public Material skybookMaterial;

	
	private bool alphaOut = false;
	
	public AudioSource musicMenu;
	
	private float yOffsetForButtons = -120;
	
	void Awake ()
	{
		Debug.Log ("Awake ScriptUIScreen1");
	
		// Menu music plays only when no "LoadingMusic" object exists.
		if( GameObject.Find("LoadingMusic") == null ){
			musicMenu.Play();
		}
		
		
	}
	// Use this for initialization
	void Start ()
	{
		// When no material is assigned, the current skybox is used.
		if (skybookMaterial == null)
			skybookMaterial = RenderSettings.skybox;



		
	}
	
	private void TapToPlay ()
	{
		
		
	}
	
	public override void BtnPressed (string buttonName)
	{
		Debug.Log("ButtonPressed "+buttonName);
		if(buttonName == "TapToPlay"){
			
			Singleton<ScriptUIAnimationsSingleton>.Instance.showWhiteBackground();
			
		}
		
		
	}
	
	
	
	private void positionComponents(){
		
		// The band's alpha is zeroed on the sprite directly, while the logo and prompt use
		// zero-length tweens, so every fade starts from invisible.
		Color myColor = whiteBandObject.GetComponent<UISprite>().color;
		myColor.a = 0f;
		whiteBandObject.GetComponent<UISprite>().color = myColor;
		
		TweenAlpha.Begin(logoObject,0,0);
		TweenAlpha.Begin(startObject,0,0);
		
		
	
	}
	// Update is called once per frame
	void Update ()
	{
	
		
	}
	
	public void stopSound(){

		
	}
	
	public override void BeginScreen(){
		Debug.Log("Begin ScriptUIScreen1");
		
		base.BeginScreen();
		
		positionComponents();
		
		
		
		
		
		TweenAlpha animWhiteBandObject = TweenAlpha.Begin(whiteBandObject,2.5f,1);
		animWhiteBandObject.method = UITweener.Method.EaseOut;
		Invoke("AnimateRestComponents",1.5f);
		
	}
	void AnimateRestComponents(){
		
		
		TweenAlpha animlogoObject = TweenAlpha.Begin(logoObject,2.5f,1);
		animlogoObject.method = UITweener.Method.EaseOut;
		
		
		alphaOut = true;
		TweenAlpha animstartObject = TweenAlpha.Begin(startObject,1,1);
		animstartObject.method = UITweener.Method.EaseOut;
		Invoke("LoopAlpha",2);
		
		
		
	}
	
	private void LoopAlpha(){
		// The first loop call fades to 0 because AnimateRestComponents set alphaOut true. The
		// target then alternates, with a new call every 1.5 s.
		TweenAlpha animstartObject = TweenAlpha.Begin(startObject,1,alphaOut ? 0 : 1);
		
		
		
		alphaOut = !alphaOut;
		
		Invoke("LoopAlpha",1.5f);
		
	}
	
	
	
	public override void EndScreen(){
		
		
		// The prompt's tweens are destroyed so no fade keeps running after the screen ends.
		Component[] tweens = startObject.GetComponents(typeof(UITweener));
		foreach ( Component tween in tweens ) {
			
			Destroy(tween);
		}
		
		
		CancelInvoke("AnimateRestComponents");
		CancelInvoke("LoopAlpha");
		parentGameObject.SetActive(false);
		base.EndScreen();
	}
	public override void FinishedEndScreen(){
		base.FinishedEndScreen();
	}
	
	public override RedBarParentManager.WhiteBarStatus ModeForWhiteBar ()
	{
		return RedBarParentManager.WhiteBarStatus.Hidden;
	}
	
}
