/*
 * Pushes cube-tagged rigidbodies along a child's up axis while they stay in this trigger, and
 * scrolls the texture at a rate tied to that push speed. Awake finds the direction child and
 * ScrollingUVs, so it must run first.
 */
using UnityEngine;

public class WindPhysics : MonoBehaviour {

    private Transform directionTrans;
    private ScrollingUVs scroll;
    private float speed = 5f;

    private void Awake() {
        foreach (Transform child in transform) {
            if (child.name == "UpVector") {
                directionTrans = child;
            }
            if (child.name == "WindMask") {
                child.gameObject.GetComponent<MeshRenderer>().material.renderQueue = 1999;
            }
        }

        // The mask child's queue of 1999 draws it after this mesh's 1998.
        this.GetComponent<MeshRenderer>().material.renderQueue = 1998;

        scroll = this.GetComponent<ScrollingUVs>();
    }

    public void SetSpeed(float newSpeed) {
        speed = newSpeed;
        // Speed 50 clamps to 35, giving -0.7; speed 5 clamps to 10, giving -0.2.
        float uvspeed = -(Mathf.Clamp(this.speed,10,35)/50);
        scroll.uvAnimationRate.y = uvspeed;
    }
    private void OnTriggerStay(Collider col) {
        if (col.gameObject.tag == GameDefinitions.CUBE_TAG) {
            col.GetComponent<Rigidbody>().velocity += directionTrans.up * Time.deltaTime * speed;
        }
    }
}
