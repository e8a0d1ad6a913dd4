/// <summary>
/// For behaviours that the Reseter puts back to their starting state.
/// </summary>
public interface IReset
{
	void Reset();
}
