// Stand-in for UnityEngine.CanvasGroup (the Unity engine): the alpha of a UI panel; nothing is drawn.
namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}
