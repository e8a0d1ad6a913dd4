/*
 * Pulses an Image's alpha between MinPulse and MaxPulse while a UIFader on the same object fades
 * it in or out. StartPulsing activates the object, restarts the ramp at MinPulse and fades in.
 * StopPulsing fades out and then deactivates, and Awake calls it so the object starts hidden.
 * Update runs the timer up to PulseTime and back on unscaled time, so the pulse keeps going while
 * the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pulses the alpha of an image's colour up and down.
/// </summary>
public class UIColourPulse : MonoBehaviour
{
    private Image colourImage;
    private Color col;

    public float MinPulse = 0.25f;
    public float MaxPulse = 0.75f;
    public float PulseTime = 0.5f;

    private UIFader fader;
    private bool increasing;
    private float time;

    private void Awake()
    {
        fader = GetComponent<UIFader>();
        colourImage = GetComponent<Image>();
        StopPulsing();
    }

    public void StartPulsing(Color col)
    {
        gameObject.SetActive(true);
        this.col = col;
        increasing = true;
        time = 0;
        UpdateColour();

        fader.FadeIn();
    }

    public void StopPulsing()
    {
        fader.FadeOut(() => gameObject.SetActive(false));
    }

    private void Update()
    {
        if (increasing)
        {
            time += Time.unscaledDeltaTime;
            if (time >= PulseTime)
            {
                increasing = false;
                time = PulseTime;
            }
        }
        else
        {
            time -= Time.unscaledDeltaTime;
            if (time <= 0)
            {
                increasing = true;
                time = 0;
            }
        }
        UpdateColour();
    }

    private void UpdateColour()
    {
        var col2 = col;
        // With defaults 0.25, 0.75 and 0.5s, time 0.25 gives alpha 0.25 + 0.5 * 0.5 = 0.5.
        col2.a = MinPulse + (MaxPulse - MinPulse) * (time / PulseTime);
        colourImage.color = col2;
    }
}
