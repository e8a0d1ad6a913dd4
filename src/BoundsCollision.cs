/*
 * Stops any cube-tagged body that hits this object, turns off its collider so it makes no further
 * contacts, and reports that cube lost.
 */
using UnityEngine;

public class BoundsCollision : MonoBehaviour 
{
    void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.tag == GameDefinitions.CUBE_TAG)
        {
            col.rigidbody.velocity = Vector3.zero;
            col.rigidbody.angularVelocity = Vector3.zero;
            col.collider.enabled = false;
            col.gameObject.GetComponent<CubeController>().Lost();
        }
    }
}
