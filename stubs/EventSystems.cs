// Stand-in for UnityEngine.EventSystems (Unity UI event system): the live EventSystem with its drag threshold and selected object, pointer data and the drag handler interfaces the player calls.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		/// <summary>Pixels a pointer must move before a drag begins.</summary>
		public int pixelDragThreshold = 10;

		/// <summary>The UI object the user last typed into; null once they click or touch elsewhere.</summary>
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		/// <summary>The live, active EventSystem; null when there is none.</summary>
		public static EventSystem current
		{
			get { return Object.FindObjectOfType(typeof(EventSystem)) as EventSystem; }
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		/// <summary>The pointer's screen point.</summary>
		public Vector2 position { get; set; }
		/// <summary>How far the pointer moved since the last event.</summary>
		public Vector2 delta { get; set; }
	}

	public interface IBeginDragHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
