/*
 * When an enlarge finishes, scales this object against its parent's scale so that it never appears
 * smaller than a floor size, then offsets it by half of the shift values.
 */
using UnityEngine;

public class SelectionScaleAdjuster : MonoBehaviour,IReactToScaleComplete {
	public float xShift;
	public float yShift;
	private const float MIN = 0.75f;
	private const float MULTIPLIER = 1.5f;
	private bool isRotated;

	public void OnEnlargeComplete() {
		Transform trf = this.transform.parent;
		// Worked out but not used.
		isRotated = this.transform.localEulerAngles.x > 45f;
		float localX = 1f;
		float localY = 1f;
		float localZ = 1f;
		if (trf.localScale.x < MIN) {
			// Dividing by the parent scale brings the apparent size up to MIN; for example, a
			// parent x of 0.5 gives 1.5, then 2.25 after the multiplier.
			localX = MIN / trf.localScale.x;
		}
		if (trf.localScale.y < MIN) {
			localY = MIN / trf.localScale.y;
		}
		if (trf.localScale.z < MIN) {
			localZ = MIN / trf.localScale.z;
		}
		localX *= MULTIPLIER;
		localY *= MULTIPLIER;
		localZ *= MULTIPLIER;
		this.transform.localScale = new Vector3(localX, localY, localZ);
		this.transform.localPosition = new Vector3 (0.5f * xShift, 0.5f * yShift, 0f);
	}

	public void OnShrinkComplete() {
	}
}
