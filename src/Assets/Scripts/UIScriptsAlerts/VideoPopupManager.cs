using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The popup that offers a rewarded video. Yes plays the video when the ad service has one: watched to the
/// end, the offer's reward is given (VideoFinished). No, or no video to play, ends the offer
/// (ButtonNoPressed).
/// </summary>
public class VideoPopupManager : MonoBehaviour
{
	public enum PopupAction
	{
		ButtonNoPressed,
		VideoFinished
	}

	public const string placementId = "rewardedVideo";

	public GameObject popupBox;
	public UILabel messageLabel;
	public UILabel noLabel;
	public UILabel yesLabel;

	private VideoPopupModel model;
	private float timeScaleBefore = 1f;

	void Awake()
	{
		popupBox.SetActive(false);
	}

	public void ShowVideoPopup(VideoPopupModel newModel)
	{
		model = newModel;
		messageLabel.text = model.message;
		noLabel.text = model.noLabel;
		yesLabel.text = model.yesLabel;
		popupBox.SetActive(true);

		if (model.pauseGame)
		{
			timeScaleBefore = Time.timeScale;
			Time.timeScale = 0f;
		}
	}

	public void BtnPressed(string buttonName)
	{
		if (model == null)
			return;

		if (buttonName.Contains("Yes") && Advertisement.IsReady(placementId))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = result => Close(result == ShowResult.Finished ? PopupAction.VideoFinished : PopupAction.ButtonNoPressed);
			Advertisement.Show(placementId, options);
		}
		else
		{
			Close(PopupAction.ButtonNoPressed);
		}
	}

	private void Close(PopupAction action)
	{
		VideoPopupModel answered = model;
		model = null;
		popupBox.SetActive(false);
		if (answered.pauseGame)
			Time.timeScale = timeScaleBefore;
		answered.callback(action);
	}
}
