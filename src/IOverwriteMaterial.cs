/// <summary>
/// For behaviours that replace the object's materials; each returns a material name, or an empty
/// string for no replacement.
/// </summary>
public interface IOverwriteMaterial
{
	string GetPhysicsMaterial();
	string GetTextureMaterial();
}
