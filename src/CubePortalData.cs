/*
 * Pairs a cube's controller with a gravity timer that starts at 0.25.
 */
using UnityEngine;

internal class CubePortalData 
{
	public const float MAX_GRAV_DURATION = 0.25f;
	public CubeController cubeControl;
	public float gravityDuration = MAX_GRAV_DURATION;
}
