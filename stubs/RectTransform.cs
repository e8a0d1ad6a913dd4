// Stand-in for UnityEngine.RectTransform (the Unity engine): the Transform of a UI object; the anchored position
// is its local x and y, the size a plain value (no layout is computed).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		internal RectTransform()
		{
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPositionValue.x, localPositionValue.y); }
			set { localPositionValue = new Vector3(value.x, value.y, localPositionValue.z); }
		}

		public Vector2 sizeDelta { get; set; }
	}
}
