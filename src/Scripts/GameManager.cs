/// <summary>
/// The equipment chosen for a fishing trip, carried into the loading scene
/// </summary>
public class GameManager : Singleton<GameManager>
{
	public int fishingArea;
	public string rodPrefab;
	public string reelPrefab;
	public string linePrefab;
	public string lurePrefab;
	public float stability;
	public float precision;
	public float strength;
	public float probability;

	protected GameManager() { }
}
