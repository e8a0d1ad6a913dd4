/*
 * Handles a cube-tagged body hitting this object the same way BoundsCollision does: it stops the
 * body, turns off its collider and reports the cube lost. It also borrows a flame effect from the
 * pool and places it at the cube. Through IOverwriteCollisionSound it supplies the "Burn" sound
 * key.
 */
using UnityEngine;

public class BurnerCollision : MonoBehaviour, IOverwriteCollisionSound 
{
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == GameDefinitions.CUBE_TAG)
		{
			col.rigidbody.velocity = Vector3.zero;
			col.rigidbody.angularVelocity = Vector3.zero;
			col.collider.enabled = false;
			CubeController controller = col.gameObject.GetComponent<CubeController>();
			if(controller != null)
			{
				controller.Lost();
			}
			else
			{
				Debug.LogError("Cube Controller missing!");
			}

			GameObject fireObject = MonoSingleton<ObjectPool>.instance.Borrow("Components/FlamesParticleEffect", gameObject.transform);
			Vector3 firePosition = col.transform.position;
			// The flames sit 0.15 units below the cube's centre, at quarter scale, and
			// ReleaseAfter(2f) is set on them.
			firePosition.y -= 0.15f;
			fireObject.transform.position = firePosition;
			fireObject.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			fireObject.GetComponent<MonoPoolable>().ReleaseAfter(2f);
		}
	}

	public string GetSFXKey()
	{
		return "Burn";
	}
}
