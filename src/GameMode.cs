/// <summary>
/// How GameController runs the scene: Play is the game from the launch menu, Edit the level
/// builder, Test plays test2.txt from the current folder at once.
/// </summary>
public enum GameMode
{
	Play,
	Edit,
	Test
}
