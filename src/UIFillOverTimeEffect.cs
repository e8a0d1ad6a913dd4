/*
 * Fills an Image from 0 to 1 over a set time after an optional delay, on unscaled time. Fill
 * stores the timings and callbacks. Update counts the delay down and calls onStart when it passes
 * zero, then counts fillTime down and calls onComplete when it reaches zero. Enabling the object
 * resets the fill to empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fill UI over a period of time.
/// </summary>
public class UIFillOverTimeEffect : MonoBehaviour
{
    private Image toFill;

    private float fillTimeSet;
    private float fillTime;
    private float startFillAt;

    Action onStart;
    Action onComplete;

    private void Awake()
    {
        toFill = GetComponent<Image>();
        toFill.fillAmount = 0;
    }

    private void OnEnable()
    {
        toFill.fillAmount = 0;
    }

    public void Fill(float fillTime, float startFillAt = 0.0f, System.Action onFillStart = null, System.Action onFillComplete = null)
    {
        fillTimeSet = fillTime;
        this.fillTime = fillTime;
        this.startFillAt = startFillAt;
        onStart = onFillStart;
        onComplete = onFillComplete;
    }
    
    private void Update()
    {
        // This branch ends once startFillAt goes negative, so even a zero delay costs one frame
        // before filling starts.
        if (startFillAt >= 0)
        {
            startFillAt -= Time.unscaledDeltaTime;
            if (onStart != null && startFillAt <= 0)
            {
                onStart();
            }
        }
        else if (fillTime > 0)
        {
            fillTime -= Time.unscaledDeltaTime;
            fillTime = Mathf.Clamp(fillTime, 0, fillTimeSet);
            // With fillTime 2, one second in gives (2 - 1) / 2 = 0.5.
            toFill.fillAmount = (fillTimeSet - fillTime) / fillTimeSet;
            if (onComplete != null && fillTime <= 0)
            {
                onComplete();
            }
        }
    }
}
