/// <summary>
/// For level objects that refresh themselves when a value in the level builder changes.
/// </summary>
public interface IReactToUIEditor
{
	void EditorChangeMade();
}
