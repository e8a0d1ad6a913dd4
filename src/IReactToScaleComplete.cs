/// <summary>
/// For components that WorldObjectScaler tells when their object has finished growing in or
/// shrinking away.
/// </summary>
public interface IReactToScaleComplete
{
	void OnEnlargeComplete();
	void OnShrinkComplete();
}
