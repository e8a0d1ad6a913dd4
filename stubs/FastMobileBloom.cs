// Stand-in for UnityStandardAssets.ImageEffects.FastMobileBloom (a camera bloom image effect): holds the bloom intensity; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
	public class FastMobileBloom : UnityEngine.MonoBehaviour
	{
		public float intensity = 1f;
	}
}
