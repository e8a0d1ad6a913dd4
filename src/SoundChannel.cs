/// <summary>
/// Each value is the name of one group in the audio mixer.
/// </summary>
public enum SoundChannel
{
	Music,
	SFX
}
