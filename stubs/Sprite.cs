// Stand-in for UnityEngine.Sprite (the Unity engine): an image asset known by its name; it holds no pixels.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
