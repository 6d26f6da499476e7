/// <summary>
/// The game's constants
/// </summary>
public static class GameVars
{
	/// <summary>
	/// The scenes, by their index in the build
	/// </summary>
	public enum Levels
	{
		Menu = 0
	}
}
