/// <summary>
/// For components beside a SoundOnCollision that replace its sound with their own SFX key.
/// </summary>
public interface IOverwriteCollisionSound
{
	string GetSFXKey();
}
