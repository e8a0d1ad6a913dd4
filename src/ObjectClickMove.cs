/*
 * Lets a pointer drag an object across the screen while it stays at its current depth from the
 * camera. The begin, drag and end events call three virtual steps that store, reuse and clear a
 * world-space offset, so subclasses can move a different transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectClickMove : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler {
	protected Vector3 offset;

	public virtual void StartMovement(Vector3 screenPosition) {
		float originalZ = Camera.main.WorldToScreenPoint(transform.position).z;
		// The offset is the world-space gap between the object and the point under the pointer, so
		// the object keeps its grab point instead of jumping to centre on the pointer.
		offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, originalZ));
	}

	public virtual void DoMovement(Vector3 screenPosition) {
		float originalZ = Camera.main.WorldToScreenPoint(transform.position).z;
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, originalZ)) + offset;
		transform.position = curPosition;
	}

	public virtual void EndMovement() {
		offset = Vector3.zero;
	}

	#region IBeginDragHandler implementation

	public void OnBeginDrag (PointerEventData eventData)
	{
		StartMovement(eventData.position);
	}

	#endregion

	#region IDragHandler implementation

	public void OnDrag (PointerEventData eventData)
	{
		DoMovement(eventData.position);
	}

	#endregion

	#region IEndDragHandler implementation

	public void OnEndDrag (PointerEventData eventData)
	{
		EndMovement();
	}

	#endregion
}
