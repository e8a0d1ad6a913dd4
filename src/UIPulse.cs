/*
 * Flashes an Outline on a Text. After an optional delay, the outline, coloured like the text,
 * fades from transparent to opaque and back in unscaled time, then calls an optional callback and
 * can repeat endlessly. A new pulse or disabling the object stops the running one.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class UIPulse : MonoBehaviour {

	Text text;
	float pulseDelay, pulseTimer;
	float pulseTime = 0.1f;
	Outline pulse;
	Coroutine pulseCo;
	
	Action onPulseComplete;

	void Awake() {
		if (text == null) {
			Init();
		}
	}

	void Init() {
		text = GetComponent<Text>();
		if (text == null) {
			Debug.LogError("UIPulse requirs a Text component");
			return;
		}

		pulse = gameObject.AddComponent<Outline>();
		// The outline copies the text colour as it is at this moment, so later colour changes are
		// not picked up.
		pulse.effectColor = text.color;
		pulse.enabled = false;
	}

	void OnDisable() {
		if (pulseCo != null) {
			StopCoroutine(pulseCo);
		}
	}

	public void Pulse(float pulseTime = 0.2f, float pulseDelay = 0f, Action onPulseComplete = null, bool doInfinitePulse = false) {
        if (pulseCo != null) {
            StopCoroutine(pulseCo);
        }

		// The given time covers both halves, so Pulse(0.2f) fades in over 0.1 s and out over 0.1
		// s.
		this.pulseTime = pulseTime / 2f;
		this.pulseDelay = pulseDelay;
		this.onPulseComplete = onPulseComplete;

		if (text == null) {
			Init();
		}

		// On an inactive object no coroutine starts, so the call only stops an earlier pulse.
		if (text.gameObject.activeInHierarchy) {
			pulseCo = StartCoroutine(DoPulse(doInfinitePulse));
		}
	}

	IEnumerator DoPulse(bool doInfinitePulse = false) {
		yield return new WaitForSecondsRealtime(pulseDelay);
		
		pulse.enabled = true;

		Color newCol = pulse.effectColor;
        newCol.a = 0;
        pulse.effectColor = newCol;

		pulseTimer = 0;
		while(pulseTimer < pulseTime) {
			pulseTimer += Time.unscaledDeltaTime;

            // 0 -> 1
			float alpha = Mathf.Min(1, pulseTimer / pulseTime);
			newCol.a = alpha;
			pulse.effectColor = newCol;

            yield return new WaitForEndOfFrame();
        }
        pulseTimer = 0;
        while (pulseTimer < pulseTime) {
            pulseTimer += Time.unscaledDeltaTime;

            // 1 -> 0
            float alpha = Mathf.Max(0, 1 - (pulseTimer / pulseTime));
			newCol.a = alpha;
			pulse.effectColor = newCol;

            yield return new WaitForEndOfFrame();
		}

		pulse.enabled = false;

		if (onPulseComplete != null) {
			onPulseComplete();
		}

		if (doInfinitePulse) {
			// pulseTime here is the halved field, so doubling it restores the requested length.
			// Each repeat waits the delay again and calls the callback again.
			Pulse(pulseTime * 2, pulseDelay, onPulseComplete, doInfinitePulse);
		}
	}
}
