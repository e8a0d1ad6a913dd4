using UnityEngine;

/// <summary>
/// Sits on a level object's child tagged Selector, whose collider is the area that picks the
/// object. The events carry the level object itself, the selector's parent.
/// </summary>
public class WorldObjectSelector : MonoBehaviour {
	public delegate void WorldObjectAction(GameObject worldObject);
	public static event WorldObjectAction WorldObjectSelected;
	public static event WorldObjectAction WorldObjectDeSelected;

	/// <summary>
	/// Objects are picked only in edit mode while no test play is running.
	/// </summary>
	void OnMouseDown() {
		if (MonoSingleton<GameController>.instance.InEditAndEditing && WorldObjectSelected != null) {
			WorldObjectSelected (transform.parent.gameObject);
		}
	}

	public void ForceDeselect() {
		if (WorldObjectDeSelected != null) {
			WorldObjectDeSelected (transform.parent.gameObject);
		}
	}
}
