/// <summary>
/// The player's lures, saved as json: the equipped one (family, number) and the ones bought in each family
/// </summary>
public class UserLures
{
	/// <summary>
	/// Length of each family's array, so each family holds lure numbers 0 to 4.
	/// </summary>
	public const int LuresPerFamily = 5;

	public UserLures()
	{
		// Equipped is a pair: the family's LureIds value cast to int, then the lure's number in
		// that family; a new player starts with CrankBaits_Small number 0.
		Equipped = new int[] { (int)LuresManager.LureIds.CrankBaits_Small, 0 };

		Swimbaits_Medium = new bool[LuresPerFamily];
		JiggingSpoon_Small = new bool[LuresPerFamily];
		LiplessBaits_Medium = new bool[LuresPerFamily];
		JerkBaits_Medium = new bool[LuresPerFamily];
		JerkBaits_Big = new bool[LuresPerFamily];
		JerkBaits_Small = new bool[LuresPerFamily];
		InLinner_Small = new bool[LuresPerFamily];
		CrankBaits_Small = new bool[LuresPerFamily];
		CrackBaits_Big = new bool[LuresPerFamily];
		MouseLure_Big = new bool[LuresPerFamily];

		// The starter lure counts as bought, matching the equipped pair; every other entry starts
		// false.
		CrankBaits_Small[0] = true;
	}

	public int[] Equipped { get; set; }

	/// <summary>
	/// Each family has one array, indexed by lure number, where true marks a bought lure.
	/// </summary>
	public bool[] Swimbaits_Medium { get; set; }
	public bool[] JiggingSpoon_Small { get; set; }
	public bool[] LiplessBaits_Medium { get; set; }
	public bool[] JerkBaits_Medium { get; set; }
	public bool[] JerkBaits_Big { get; set; }
	public bool[] JerkBaits_Small { get; set; }
	public bool[] InLinner_Small { get; set; }
	public bool[] CrankBaits_Small { get; set; }
	public bool[] CrackBaits_Big { get; set; }
	public bool[] MouseLure_Big { get; set; }
}
