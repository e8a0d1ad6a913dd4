using UnityEngine;

/// <summary>
/// Sits beside the WorldObjectSelector on a level object's Selector child and drags the level
/// object, the child's parent. It moves while editing, or in play while the Move spell is active
/// on a playerInteractable object with no IIgnoreSpellMove behaviour.
/// </summary>
public class WorldObjectClickMove : ObjectParentClickMove {
	public delegate void WorldObjectMoveAction(Vector3 position);
	public static event WorldObjectMoveAction WorldObjectMoved;

	/// <summary>
	/// Whether this drag has moved the object, so its end is reported.
	/// </summary>
	private bool moved = false;

	public override void StartMovement(Vector3 screenPosition) {
		moved = false;
		if (CanMove()) {
			base.StartMovement(screenPosition);
		}
	}

	/// <summary>
	/// Asked on every step, so a drag stops once the Move spell expires.
	/// </summary>
	public override void DoMovement(Vector3 screenPosition) {
		if (CanMove()) {
			base.DoMovement(screenPosition);
			moved = true;
		}
	}

	/// <summary>
	/// The new position goes into the level object's data before the event is raised.
	/// </summary>
	public override void EndMovement() {
		base.EndMovement();
		if (moved) {
			moved = false;
			WorldObjectController controller = transform.parent.GetComponent<WorldObjectController>();
			Vector3 position = transform.parent.localPosition;
			controller.data.xPosition = position.x;
			controller.data.yPosition = position.y;
			if (WorldObjectMoved != null) {
				WorldObjectMoved(position);
			}
		}
	}

	bool CanMove() {
		GameController gameController = MonoSingleton<GameController>.instance;
		if (gameController.InEditAndEditing) {
			return true;
		}
		WorldObjectController controller = transform.parent.GetComponent<WorldObjectController>();
		return gameController.SpellTypeIsActive(SpellType.Move)
			&& controller.data.playerInteractable
			&& transform.parent.GetComponent<IIgnoreSpellMove>() == null;
	}
}
