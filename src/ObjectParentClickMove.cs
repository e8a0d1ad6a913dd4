/*
 * Drags the parent transform instead of the object itself, with the same offset and depth steps as
 * the base class; the object must have a parent, since transform.parent is used directly.
 */
using UnityEngine;

public class ObjectParentClickMove : ObjectClickMove {
	
	public override void StartMovement(Vector3 screenPosition) {
		float originalZ = Camera.main.WorldToScreenPoint(transform.parent.position).z;
		offset = transform.parent.position - Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, originalZ));
	}
	
	public override void DoMovement(Vector3 screenPosition) {
		float originalZ = Camera.main.WorldToScreenPoint(transform.parent.position).z;
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, originalZ)) + offset;
		transform.parent.position = curPosition;
	}
}
