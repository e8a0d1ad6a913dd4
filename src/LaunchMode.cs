/// <summary>
/// Which buttons the launch panel offers: InMenu from the main menu, InGame over a running level,
/// Maintain keeps the current mode.
/// </summary>
public enum LaunchMode
{
	InMenu,
	InGame,
	Maintain
}
