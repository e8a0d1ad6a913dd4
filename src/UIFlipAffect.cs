/*
 * Swings a target RectTransform from edge-on, -90 degrees about Y, to flat over FlipTime,
 * optionally after a delay. DoFlip sets the start angle, timer and delay, and can hide the target
 * while it waits. Update counts the delay down on unscaled time, then reactivates the target and
 * interpolates the angle until the timer reaches zero.
 */
using UnityEngine;

/// <summary>
/// Flip the UI object over.
/// </summary>
public class UIFlipAffect : MonoBehaviour
{
    public float FlipTime = 0.5f;
    public GameObject TargetObject;

    private RectTransform targetRect;
    private float time;
    private bool flipping;
    private float delayTimer;
    private bool hideWhileDelaying;

    private bool destroyOnEnd;

    public void DoFlip(float delayTime = 0.0f, bool hideWhileDelaying = true, bool destroyOnEnd = false)
    {
        delayTimer = delayTime;

        if (hideWhileDelaying && delayTime > 0)
        {
            TargetObject.SetActive(false);
        }
        this.hideWhileDelaying = hideWhileDelaying;
        this.destroyOnEnd = destroyOnEnd;

        // Until DoFlip sets time, Update finds it at 0 and does nothing.
        time = FlipTime;
        flipping = false;

        targetRect = TargetObject.GetComponent<RectTransform>();
        targetRect.eulerAngles = new Vector3(0, -90, 0);
    }

    private void Update()
    {
        if (delayTimer > 0)
        {
            delayTimer -= Time.unscaledDeltaTime;
        }

        if (delayTimer <= 0)
        {
            if (!flipping && time > 0)
            {
                TargetObject.SetActive(true);
                flipping = true;
            }
        }

        if (time > 0 && flipping)
        {
            time -= Time.unscaledDeltaTime;
            if (time <= 0)
            {
                time = 0;
                flipping = false;
            }

            var targetAngle = new Vector3(0, 0, 0);
            var angle = new Vector3(0, -90, 0);
            // With FlipTime 0.5 and 0.25 seconds gone, pcnt is 0.5 and the Y angle is -45.
            var pcnt = (FlipTime - time) / FlipTime;

            var rect = TargetObject.GetComponent<RectTransform>();
            rect.eulerAngles = Vector3.Lerp(angle, targetAngle, pcnt);
            
        }
    }

    /// <summary>
    /// Snaps the target flat. Unity also calls a method with this name in the editor when the
    /// component is reset.
    /// </summary>
    public void Reset()
    {
        targetRect = TargetObject.GetComponent<RectTransform>();
        targetRect.eulerAngles = new Vector3(0, 0, 0);
    }
}
