/// <summary>
/// Marks behaviours that move their object, so WorldObjectController gives the object a Rigidbody.
/// </summary>
public interface IRequireRigidbody
{
}
