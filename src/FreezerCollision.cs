/*
 * Supplies the "Ice" key through IOverwriteCollisionSound and has no other behaviour.
 */
using UnityEngine;

public class FreezerCollision : MonoBehaviour, IOverwriteCollisionSound 
{
	public string GetSFXKey()
	{
		return "Ice";
	}
}
