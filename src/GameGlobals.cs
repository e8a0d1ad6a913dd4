/// <summary>
/// Static holder for the selected level ID, which GameController resolves again on each access.
/// </summary>
public class GameGlobals 
{
	public static string SelectedLevelID = null;
}
