// Stand-in for ScrollingUVs (a community script): each frame moves its renderer's material texture offset by uvAnimationRate times the frame's time.
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{
	/// <summary>Texture offset change per second.</summary>
	public Vector2 uvAnimationRate;

	Vector2 uvOffset;

	void Update()
	{
		uvOffset = new Vector2(uvOffset.x + uvAnimationRate.x * Time.deltaTime, uvOffset.y + uvAnimationRate.y * Time.deltaTime);
		Renderer rendererHere = GetComponent<Renderer>();
		if (rendererHere != null && rendererHere.enabled)
		{
			rendererHere.material.mainTextureOffset = uvOffset;
		}
	}
}
