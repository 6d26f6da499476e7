/*
 * Runs the settings screen. Buttons flip stored flags for sound, vibration, the video-recording
 * option and metric units, open web pages, or open a language selector. After every handled press,
 * BtnPressed calls manageButtons again, which reads every flag back so the labels and sprites
 * always match the stored state. The selector fades in on "language". On a "select-…" press it
 * fades out, and finishedAlphaLang deactivates it.
 */
using UnityEngine;

public class ScriptUIScreenSettings : AbstractScreenMenu
{
	/// <summary>
	/// The sounds button.
	/// </summary>
	public GameObject soundsButton;
	
	/// <summary>
	/// The vibration button.
	/// </summary>
	public GameObject vibrationButton;

	public GameObject everyplayButton;

	public GameObject metricButton;

	public GameObject languageButton;
	
	public GameObject langSelector;

	private void Start() {
		// The language selector starts inactive until the language button opens it.
		langSelector.SetActive(false);
	}

	
	private void Update()
	{
	}
	
	//
	// Screen Functions
	//

	public override void BeginScreen()
	{
		// On iPad the vibration button is hidden before the labels are filled.
		if(Singleton<ScriptUIAnimationsSingleton>.Instance.isIPad()){
			vibrationButton.gameObject.SetActive(false);
		}
		// Get the states of the buttons
		manageButtons();

		base.BeginScreen ();
	}
	
	private void manageButtons()
	{
		// Sounds
		soundsButton.transform.Find ("LabelLine").gameObject.GetComponent<UILabel> ().text = !Singleton<SingletonUserData>.Instance.soundsEnabled ? Localization.instance.Get("OFF") : Localization.instance.Get("ON");

		// Vibration
		vibrationButton.transform.Find ("LabelLine").gameObject.GetComponent<UILabel> ().text = !Singleton<SingletonUserData>.Instance.vibrationEnabled ? Localization.instance.Get("OFF") : Localization.instance.Get("ON");

		// Everyplay
		everyplayButton.transform.Find ("LabelLine").gameObject.GetComponent<UILabel> ().text = !Singleton<SingletonUserData>.Instance.EveryPlay ? Localization.instance.Get("OFF") : Localization.instance.Get("ON");

		// Metric system
		metricButton.transform.Find ("LabelLine").gameObject.GetComponent<UILabel> ().text = !Singleton<SingletonUserData>.Instance.MetricSystemEnabled ? Localization.instance.Get("Imperial") : Localization.instance.Get("Metric");

		//language
		languageButton.transform.Find ("LabelLine").gameObject.GetComponent<UILabel> ().text = Localization.instance.Get(Localization.instance.currentLanguage);
		//sound on/off
		soundsButton.transform.Find ("Background").gameObject.GetComponent<UISprite> ().spriteName = !Singleton<SingletonUserData>.Instance.soundsEnabled ? "button_blue_popup" : "button_fishing";

		//vibration on/off
		vibrationButton.transform.Find ("Background").gameObject.GetComponent<UISprite> ().spriteName = !Singleton<SingletonUserData>.Instance.vibrationEnabled ? "button_blue_popup" : "button_fishing";

		//everyplay on/off
		everyplayButton.transform.Find ("Background").gameObject.GetComponent<UISprite> ().spriteName = !Singleton<SingletonUserData>.Instance.EveryPlay ? "button_blue_popup" : "button_fishing";
	}

	public override void EndScreen ()
	{
		base.EndScreen ();
	}

	public override void FinishedEndScreen() {
		base.FinishedEndScreen();
	}
	
	public override void BtnPressed (string buttonName)
	{
		if (buttonName.Equals(string.Empty))
		{
			return;
		}

			if (buttonName.Equals("sounds"))
			{
				Singleton<SingletonUserData>.Instance.soundsEnabled = !Singleton<SingletonUserData>.Instance.soundsEnabled;
			}
			else if (buttonName.Equals("vibration"))
			{
				Singleton<SingletonUserData>.Instance.vibrationEnabled = !Singleton<SingletonUserData>.Instance.vibrationEnabled;
			}
			else if (buttonName.Equals("everyplay"))
			{
				Singleton<SingletonUserData>.Instance.EveryPlay = !Singleton<SingletonUserData>.Instance.EveryPlay;
			}
			else if (buttonName.Equals("language"))
			{
				langSelector.SetActive(true);
				// The zero-length tween hides the selector at once, so the 0.4 second fade after a
				// 0.1 second delay starts from alpha 0.
				TweenAlpha tA = TweenAlpha.Begin(langSelector, 0.0f, 0f);
				tA  = TweenAlpha.Begin(langSelector, 0.4f, 1f);
				tA.delay = 0.1f;
			}
			else if (buttonName.Equals("eula"))
			{
				Application.OpenURL("http://publisher.example/legal/");
			}
			else if (buttonName.Equals("everyplay-terms"))
			{
				Application.OpenURL("https://everyplay.com/terms-of-service");
			}
			else if (buttonName.Equals("everyplay-privacy"))
			{
				Application.OpenURL("https://everyplay.com/privacy-policy");
			}
			else if (buttonName.Equals("units"))
			{
				Singleton<SingletonUserData>.Instance.MetricSystemEnabled = !Singleton<SingletonUserData>.Instance.MetricSystemEnabled;
			}
			else if (buttonName.Equals("help"))
			{
				Application.OpenURL("https://support.publisher.example/hc/en-us/requests/new");
			}
			else if (buttonName.Contains("select"))
			{

				TweenAlpha tA = TweenAlpha.Begin(langSelector, 0.2f, 0f);
				tA.delay = 0.1f;
				// When the fade-out ends, NGUI calls finishedAlphaLang by name on this GameObject,
				// which deactivates the selector.
				tA.callWhenFinished = "finishedAlphaLang";
				tA.eventReceiver = this.gameObject;
				
				
				string[] linesTypeLang = buttonName.Split('-');
				// Example: "select-french" splits into two parts and sets "French". Unknown names
				// or extra '-' parts leave the language unchanged, but the selector still fades
				// out.
				if(linesTypeLang.Length == 2)
				{
					string item = linesTypeLang[1];

					if (item == "spanish")
					{
						Localization.instance.currentLanguage = "Spanish";
						
					}
					else if (item == "english")
					{
						Localization.instance.currentLanguage = "English";
					}
					else if (item == "french")
					{
						Localization.instance.currentLanguage = "French";
					}
					else if (item == "german")
					{
						Localization.instance.currentLanguage = "German";
					}
					else if (item == "italian")
					{
						Localization.instance.currentLanguage = "Italian";
					}
					
				}

			}

				// Runs after every non-empty press, so a toggle or a language change shows up at
				// once in the labels.
				manageButtons();
	}

	void finishedAlphaLang () {
		// Deactivating here, after the fade, keeps the selector visible until its alpha reaches 0.
		langSelector.SetActive(false);
	}
}
