// Stand-in for the UnityEngine.Rendering namespace (the Unity engine): BloomPulser imports it but calls nothing in it, so it holds only this marker.
namespace UnityEngine.Rendering
{
	internal static class NamespaceMarker
	{
	}
}
