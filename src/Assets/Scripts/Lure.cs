public class Lure
{
	public Lure() { }

	public string Name { get; set; }
	public int Id { get; set; }
	/// <summary>
	/// Indexed by lure number within the family; LuresManager treats the number after the owned one
	/// as the lure to buy.
	/// </summary>
	public int[] Attraction { get; set; }
	public int[] Bills { get; set; }
	public int[] Golds { get; set; }

	/// <summary>
	/// Price in bills of a lure of the family; 0 where the family has no such lure
	/// </summary>
	public int GetBills(int lureNumber)
	{
		if (lureNumber >= Bills.Length)
			return 0;
		return Bills[lureNumber];
	}
}
