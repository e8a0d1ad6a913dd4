using UnityEngine;

public class CopyCanvasAlpha : MonoBehaviour {
    CanvasGroup own;
    public CanvasGroup toCopy;

    void Awake(){
        own = GetComponent<CanvasGroup>();
    }
	// Update is called once per frame
	void Update () {
        // Runs every frame, so this group always matches the other group's fade.
        own.alpha = toCopy.alpha;
	}
}
