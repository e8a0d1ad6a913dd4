/*
 * Marks an exit point; PortalIn reads only this component's transform position.
 */
using UnityEngine;

public class PortalOut : MonoBehaviour {
	
}
