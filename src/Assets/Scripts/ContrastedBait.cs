/// <summary>
/// A lure family rated against the fish of a mission (LuresManager.ContrastLures)
/// </summary>
public class ContrastedBait
{
	public ContrastedBait() { }

	public int Id { get; set; }
	public string Name { get; set; }
	public int FinalAttraction { get; set; }
	/// <summary>
	/// Lure number the rating was worked out from; GetBlocked and GetYelllow use -1 when none is
	/// owned.
	/// </summary>
	public int LastBuy { get; set; }
	public bool IsNeedUpdate { get; set; }
	public LuresManager.Affinities Affinity { get; set; }
	public bool BestChoice { get; set; }
}
