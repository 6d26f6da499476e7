/*
 * Shows a countdown button for a quick-time hook prompt. ShowButtonWithTime starts the countdown.
 * Update then fills a radial counter, tints it from green through yellow to red, and raises the
 * clock pitch and screen vignette as time runs out. Progress is measured in unscaled time but
 * halts on any frame with zero scaled delta. Presses are forwarded through OnPressButton with the
 * seconds elapsed. When time runs out, End hides the button, clears the vignette and raises
 * OnEnded.
 */
using UnityEngine;

public class QuickTimeButton : MonoBehaviour
{

		public delegate void QuicktimeButtonClickEventDelegate (GameObject sender, float countdown);
		public event QuicktimeButtonClickEventDelegate OnClickButton;

		public delegate void QuicktimeButtonPressEventDelegate (GameObject sender, bool isDown, float countdown);
		public event QuicktimeButtonPressEventDelegate OnPressButton;

		public delegate void QuicktimeButtonEndedEventDelegate (GameObject sender);
		public event QuicktimeButtonEndedEventDelegate OnEnded;


		public UISprite counterSprite ;
		public float countdownTime;
		public AudioSource clockSound;

		private float elapsedTime;
		public bool isShowed;

		private float currentCountdownTime;
		private float acumulateElapsedTime ;
		
		private Vector3 initPosition;


		void Awake ()
		{
			counterSprite.alpha = 0;
			initPosition = gameObject.transform.localPosition;
			ParticleManager.Instance.InitParticle ("Particle_Normal_Quicktime");
			myTransform = transform;
			originalPosition = myTransform.localPosition;
			// Counter and Hover are found by name across the scene, so both objects must exist
			// when Awake runs.
			spriteCounter = GameObject.Find ("Counter").GetComponent<UISprite>();
			spriteHover = GameObject.Find ("Hover").GetComponent<UISprite>();
			currentColor = "green";
		}

		// Use this for initialization
		void Start() {
			ParticleManager.Instance.InitParticle ("QTEParticles");

			// The gradient maps fill 0 to green, 0.5 to yellow and 1 to red, fully opaque, and is
			// evaluated each frame in Update.
			grandient = new Gradient ();

			// Blend color from green at 0% through yellow to red at 100%
			gradientColor = new GradientColorKey[3];
			gradientColor[0].color = Color.green;
			gradientColor[0].time = 0.0f;
			gradientColor[1].color = Color.yellow;
			gradientColor[1].time = 0.5f;
			gradientColor[2].color = Color.red;
			gradientColor[2].time = 1.0f;

			// Keep alpha opaque along the whole gradient
			gradientAlpha = new GradientAlphaKey[3];
			gradientAlpha[0].alpha = 1.0f;
			gradientAlpha[0].time = 0.0f;
			gradientAlpha[1].alpha = 1.0f;
			gradientAlpha[1].time = 0.5f;
			gradientAlpha[2].alpha = 1.0f;
			gradientAlpha[2].time = 1.0f;
			
			grandient.SetKeys(gradientColor, gradientAlpha);
			
		}

		public void ShowButtonWithTime( float countdown)
		{
			gameObject.SetActive(true);

			counterSprite.fillAmount = 0;
			counterSprite.color = Color.green;
			
			currentCountdownTime = countdown;
			countdownTime = countdown;
			// elapsedTime keeps the total length and is split into colour thirds in Update, while
			// acumulateElapsedTime counts up from 0.
			elapsedTime = countdownTime;
			acumulateElapsedTime = 0;
			
			isShowed = true;
			clockSound.pitch = 1.2f;
			clockSound.Play();
		}
		
		public void HideButton()
		{
			gameObject.SetActive(false);
			isShowed = false;
			
			Restart();
		}

		private void Restart()
		{
			counterSprite.fillAmount = 0;
			counterSprite.color = Color.green;
			
			// A hidden button is reset to a 100 s countdown and green, ready for the next
			// ShowButtonWithTime call.
			currentCountdownTime = 100f;
			countdownTime = 100f;
			elapsedTime = countdownTime;
			acumulateElapsedTime = 0;
		}

		void Update ()
		{
				// A zero scaled delta means the time scale is 0, e.g. while paused, so the
				// countdown stops even though it advances with unscaled time.
				if (Time.deltaTime == 0f) {
						return;
				}

				if (isShowed) {
						// With a 3 s countdown, 1.5 s in gives fill 0.5: vignette 0.5, gradient
						// yellow and clock pitch 1.7.
						counterSprite.fillAmount = acumulateElapsedTime / countdownTime;
						FxController.SetVignetteIntensity(counterSprite.fillAmount);
						counterSprite.color = grandient.Evaluate(counterSprite.fillAmount);
						
						currentCountdownTime -= Time.unscaledDeltaTime;
						acumulateElapsedTime += Time.unscaledDeltaTime;
						

						// For 3 s each third is 1 s, so the sprites show green before 1 s, yellow
						// before 2 s and red before 3 s.
						float timeSplit = elapsedTime / 3f;

						if(acumulateElapsedTime<timeSplit)
						{
							changeSpriteColorTo("green");
						}
						else if(acumulateElapsedTime<2*timeSplit)
						{
							changeSpriteColorTo("yellow");
						}
						else if(acumulateElapsedTime<3*timeSplit)
						{
							changeSpriteColorTo("red");
						}

						clockSound.pitch = 1.2f + counterSprite.fillAmount;

						if (acumulateElapsedTime >= countdownTime) {
								isShowed = false;
								Debug.Log (currentCountdownTime);
								Debug.Log ("EndTime");

								End ();
						}
				}
		}

		void End ()
		{
				HideButton ();
				FxController.SetVignetteIntensity(0);
				if (OnEnded != null) {
						OnEnded(gameObject);
				}
		}

		void OnClick ()
		{
		}

		void OnPress (bool isDown)
		{
				if (OnPressButton != null) {
						// Passes the seconds elapsed since the button appeared, not the time
						// remaining.
						OnPressButton (gameObject, isDown, acumulateElapsedTime);
				}
		}

		private string currentColor;
		UISprite spriteCounter;
		UISprite spriteHover;

		private void changeSpriteColorTo(string color){
		
			// Returning on an unchanged colour avoids reassigning the sprite names on every frame
			// of the same third.
			if(currentColor == color)return;
			
			string sprite = string.Empty;
			string spriteCounterText = string.Empty;
		
			if(color=="green"){
				sprite = "hook_button_green";
				spriteCounterText = "hook_button_green_fill";
				currentColor = "green";
			}else if(color=="yellow"){
				sprite = "hook_button_orange";
				spriteCounterText = "hook_button_orange_fill";
				currentColor = "yellow";
			}else if(color=="red"){
				sprite = "hook_button_red";
				spriteCounterText = "hook_button_red_fill";
				currentColor = "red";
			}
			
			spriteHover.spriteName = sprite;
			spriteCounter.spriteName =  spriteCounterText;
		}

		public Transform myTransform;  		// Caché para optimizar
		public Gradient grandient;
		public GradientColorKey[] gradientColor;
		public GradientAlphaKey[] gradientAlpha;

		private Vector3 originalPosition;  	// Posición original del botón.

	
}
