/// <summary>
/// The round's phase: Stopped outside a round, then Spawning while objects grow in and tips show,
/// Countdown for the 3-2-1, and Started while cubes are in play.
/// </summary>
public enum GameState
{
	Stopped,
	Spawning,
	Countdown,
	Started
}
