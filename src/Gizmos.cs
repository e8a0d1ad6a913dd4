/*
 * Editor handles that keep a scene object in step with level data. While the mouse holds a handle,
 * its x and y are written each frame into a MoverPoint or into a portal's in or out offsets.
 * Otherwise the handle moves to follow the data. Releasing the mouse refreshes the level builder's
 * behaviour bar.
 */
using UnityEngine;

public class GizmoMoverPoint : MonoBehaviour 
{
	public MoverPoint moverPoint;
	bool beingDragged;

	void Update()
	{
		if(beingDragged)
		{
			moverPoint.xPosition = transform.position.x;
			moverPoint.yPosition = transform.position.y;
		}
		else
		{
			transform.position = new Vector3(moverPoint.xPosition, moverPoint.yPosition);
		}
	}

	void OnMouseDown()
	{
		beingDragged = true;
	}

	void OnMouseUp()
	{
		beingDragged = false;
		MonoSingleton<UILevelBuilderPanel>.instance.BehaviourBar.RefreshUI();
	}
}

public class GizmoPortalPoint : MonoBehaviour 
{
	public bool linkedToOut;
	public Portal linkedPortal;
	bool beingDragged;

	void Update()
	{
		if(linkedPortal == null)
		{
			Debug.LogError("Null linked portal!");
			return;
		}

		PortalData data = linkedPortal.data as PortalData;
		if(beingDragged)
		{
			if(this.linkedToOut){
				data.outXOffset = transform.position.x;
				data.outYOffset = transform.position.y;
			}
			else{
				data.inXOffset = transform.position.x;
				data.inYOffset = transform.position.y;
			}
		}
		else
		{
			// linkedToOut picks the out offsets; otherwise the in offsets are used.
			transform.position = new Vector3(linkedToOut ? data.outXOffset : data.inXOffset, linkedToOut ? data.outYOffset : data.inYOffset);
		}
	}

	void OnMouseDown()
	{
		beingDragged = true;
	}

	void OnMouseUp()
	{
		beingDragged = false;
		MonoSingleton<UILevelBuilderPanel>.instance.BehaviourBar.RefreshUI();
	}
}
