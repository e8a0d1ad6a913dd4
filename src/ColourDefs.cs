/// <summary>
/// The seven neon colours are 1 to 7, the range ColourSetter picks a random cube colour from; the
/// greys follow them.
/// </summary>
public enum ColourDefs
{
	Purple = 1,
	Teal,
	Orange,
	Green,
	Yellow,
	Blue,
	Red,
	DarkGrey,
	LightGrey
}
