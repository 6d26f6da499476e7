/// <summary>
/// A mode of the game's interface (UIController.ChangeMode); the code names none
/// </summary>
public enum UIMode
{
}
