/// <summary>
/// Records the player's rounds with Everyplay, to share them as replays
/// </summary>
public class EveryPlayController : Singleton<EveryPlayController>
{
	protected EveryPlayController() { }

	public void StartRecording()
	{
		Everyplay.StartRecording();
	}

	public void StopRecording()
	{
		Everyplay.StopRecording();
	}

	public void SetStars(int stars)
	{
		Everyplay.SetMetadata("stars", stars);
	}

	public void PlayLastRecording()
	{
		Everyplay.PlayLastRecording();
	}
}
