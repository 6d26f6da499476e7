using System;

/// <summary>
/// One offer of a rewarded video: its texts, whether the game waits paused while it shows, and what to do
/// with the player's answer
/// </summary>
public class VideoPopupModel
{
	public string message;
	public string noLabel;
	public string yesLabel;
	public bool pauseGame;
	public Action<VideoPopupManager.PopupAction> callback;

	public VideoPopupModel(string message, string noLabel, string yesLabel, bool pauseGame, Action<VideoPopupManager.PopupAction> callback)
	{
		this.message = message;
		this.noLabel = noLabel;
		this.yesLabel = yesLabel;
		this.pauseGame = pauseGame;
		this.callback = callback;
	}
}
