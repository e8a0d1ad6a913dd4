/*
 * Shrinks or grows a UI element from the scale it had at Awake toward scaleEnd over scaleTime
 * seconds, using a coroutine started by Scale, then runs an optional callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScaler : MonoBehaviour
{
    public float scaleTime = 0.1f;
    private RectTransform rectTransform;
    public Vector3 scaleEnd = Vector3.zero;
    private Vector3 scaleStart = Vector3.one;
    private System.Action onScaleComplete;
    private float scaleTimer;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        scaleStart = rectTransform.localScale;
    }

    /// <summary>
    /// Resetting the timer and stopping any running coroutine makes a repeated call restart from
    /// scaleStart. A callback still waiting from the earlier call is replaced and never invoked.
    /// </summary>
    public void Scale(System.Action onScaleComplete = null)
    {
        scaleTimer = 0f;
        this.onScaleComplete = onScaleComplete;
        StopAllCoroutines();
        StartCoroutine(DoScale());
    }

    public void Reset()
    {
        rectTransform.localScale = scaleStart;
    }

    private IEnumerator DoScale()
    {
        rectTransform.localScale = scaleStart;
        // Vector3.Lerp clamps its fraction to 1, so the last step's overshoot is harmless. For
        // example, a scaleTime of 0.1 with 0.016-second frames ends after 7 steps.
        while (scaleTimer < scaleTime)
        {
            scaleTimer += Time.deltaTime;
            rectTransform.localScale = Vector3.Lerp(scaleStart, scaleEnd, scaleTimer / scaleTime);
            yield return new WaitForEndOfFrame();
        }
        // Sets the exact end value, which is also the only step taken when scaleTime is zero or
        // less.
        rectTransform.localScale = scaleEnd;
        if(onScaleComplete != null)
            onScaleComplete();
    }
}
