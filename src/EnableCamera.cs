using UnityEngine;

public class EnableCamera : MonoBehaviour
{
    // Use this for initialization
    private void Awake ()
    {
        // Turns the camera on at load even if it was saved disabled in the scene.
        GetComponent<Camera>().enabled = true;
	}
}
