/*
 * Places the object on the z axis according to the screen's aspect ratio: minZVal at the min
 * aspect, maxZVal at the max aspect, and linearly between them, with x and y set to 0.
 */
using UnityEngine;

public class ResolutionPositioner : MonoBehaviour {
	private float minAspect;
	private float maxAspect;

	public float minXRes = 1280f;
	public float minYRes = 800f;
	public float minZVal = -10f;
	public float maxXRes = 2048f;
	public float maxYRes = 1536f;
	public float maxZVal = -12f;

	private void Start () {
		minAspect = (minXRes / minYRes);
		maxAspect = (maxXRes / maxYRes);
		UpdateZPos ();
	}

	private void UpdateZPos() {
		float curAspect = GetCurAspect ();
		// With the defaults the two aspects are 1.6 and about 1.333; a 1.5 screen gives a weight
		// of 0.375, so z becomes -10.75.
		float weightingPercent = Mathf.Clamp ((minAspect - curAspect) / (minAspect - maxAspect), 0f, 1f);
		Vector3 toBeSet = Vector3.zero;
		toBeSet.z = minZVal + ((maxZVal - minZVal) * weightingPercent);
		this.transform.position = toBeSet;
	}

	private float GetCurAspect() {
		return (float)Screen.currentResolution.width / Screen.currentResolution.height;
	}
}
