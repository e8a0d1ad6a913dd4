/*
 * Pulses the camera's bloom intensity each time a cube is saved. Every save raises a step count,
 * capped at StepCap, and the target intensity is the base plus one IntensityStep per step. The
 * count falls by one for each SafetyDuration that passes without a save.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityStandardAssets.ImageEffects;

public class BloomPulser : MonoBehaviour
{
	public float PulseTime = 0.1f;
	public int StepCap = 10;
	public float IntensityStep = 0.1f;
	public float SafetyDuration = 0.1f;
	float baseIntensity = 1f;

	int currentStep;
	float currentIntensity;
	float increaseSpeed;
	float decreaseSpeed;
	float safetyTimer;

	FastMobileBloom fastBloom;

	bool doingPulse;

	void Awake() {
		// These rates are fixed from inspector values at Awake: with the defaults both work out to
		// (1 / 0.1) * 0.1, so intensity moves 1 unit per second.
		increaseSpeed = (1f / PulseTime) * IntensityStep;
		decreaseSpeed = (1f / SafetyDuration) * IntensityStep;

		fastBloom = GetComponent<FastMobileBloom>();
		if (fastBloom == null) {
			Debug.LogError ("Missing fast bloom");
			enabled = false;
		} else {
			baseIntensity = fastBloom.intensity;
			currentIntensity = baseIntensity;
			CubeController.CubeSaved += CubeController_CubeSaved;
		}
	}

	void OnDestroy() {
		if (fastBloom != null) {
			CubeController.CubeSaved -= CubeController_CubeSaved;
		}
	}

	void CubeController_CubeSaved (int val) {
		doingPulse = true;
		safetyTimer = SafetyDuration;
		currentStep++;
		if (currentStep > StepCap) {
			currentStep = StepCap;
		}
	}

	void Update () {
		if(currentStep > 0) {
			safetyTimer -= Time.deltaTime;
			if(safetyTimer <= 0f) {
				currentStep--;
				safetyTimer = SafetyDuration;
			}
		}

		if (doingPulse) {
			float targetIntensity = baseIntensity + (currentStep * IntensityStep);
			// Intensity chases the target at these rates, so it hovers near it; the pulse ends
			// only once intensity falls back to the base.
			currentIntensity += targetIntensity > currentIntensity ? Time.deltaTime * increaseSpeed : -Time.deltaTime * decreaseSpeed;
			if (currentIntensity <= baseIntensity) {
				doingPulse = false;
				currentIntensity = baseIntensity;
			}
			fastBloom.intensity = currentIntensity;
		}
	}
}
