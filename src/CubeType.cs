/// <summary>
/// Each value names its prefab under Cubes/. A saved cube scores its value plus one, so a Cube
/// scores 1.
/// </summary>
public enum CubeType
{
	Cube,
	Pyramid,
	Sphere
}
