/*
 * Treats any cube that collides with this object as saved by calling its Saved method.
 */
using UnityEngine;

public class SafetyCollision : MonoBehaviour {
	
	private void OnCollisionEnter(Collision col) {
		if (col.gameObject.tag == GameDefinitions.CUBE_TAG) {
			col.gameObject.GetComponent<CubeController>().Saved();
		}
	}
}
