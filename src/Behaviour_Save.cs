/*
 * Marks an object as a save target: each direct child tagged as an object child carries a
 * SaverCollision while this behaviour exists, and the object uses the "Save" texture material
 * while enabled.
 */
using UnityEngine;

public class Saver : Behaviour, IOverwriteMaterial, IIgnoreSpellMove {

	void Awake () {
		data = new SaverData ();
		foreach (Transform child in transform) {
			if (child.tag == GameDefinitions.OBJECT_CHILD_TAG) {
				// The check keeps a child from getting a second SaverCollision.
				if(child.gameObject.GetComponent<SaverCollision>() == null) {
					child.gameObject.AddComponent<SaverCollision> ();
				}
			}
		}
	}

	void OnDestroy() {
		foreach (Transform child in transform) {
			if (child.tag == GameDefinitions.OBJECT_CHILD_TAG) {
				SaverCollision sc = child.gameObject.GetComponent<SaverCollision> ();
				if (sc != null) {
					Destroy (sc);
				}
			}
		}
	}

	public string GetPhysicsMaterial() {
		return string.Empty;
	}

	public string GetTextureMaterial() {
		return enabled ? "Save" : string.Empty;
	}
}

public class SaverData : BehaviourData {}
