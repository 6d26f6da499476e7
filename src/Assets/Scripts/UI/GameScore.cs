/// <summary>
/// A score shown at the end of a throw (UIController.ShowScore); the code names none
/// </summary>
public enum GameScore
{
}
