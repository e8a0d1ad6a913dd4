/*
 * Fades a CanvasGroup's alpha between 0 and 1 over fadeTime, on unscaled time so fades run during
 * pause. FadeIn and FadeOut only set the direction and store a completion callback. Update moves
 * fadeTimer toward 0 or fadeTime, sets alpha to fadeTimer / fadeTime and runs the callback once at
 * the end. Starting a fade replaces any pending callback, so an interrupted fade's callback never
 * runs. FadedIn and FadedOut set up the group lazily if they are read before Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fader for UI. 
/// Generic fader that will fade the UI group it is attached to.
/// </summary>
public class UIFader : MonoBehaviour
{
    public float fadeTime = 0.1f;
    private float fadeTimer;
    private bool fading;
    private bool fadingIn;
    public bool startFadedOut;

    private CanvasGroup canvasGroup;

    Action onFadeComplete;

    private void Awake()
    {
        if (canvasGroup == null)
        {
            Init();
        }
    }

    private void Init()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            // Falls back to a child group, including inactive ones.
            canvasGroup = GetComponentInChildren<CanvasGroup>(true);
        }

        if (canvasGroup == null)
        {
            Debug.LogError("UIFader requires a CanvasGroup to work");
            // A disabled component gets no Update, so fades never advance.
            enabled = false;
        }
        else
        {
            canvasGroup.alpha = startFadedOut ? 0 : 1;
            fadeTimer = startFadedOut ? 0 : fadeTime;
        }
    }

    private void Update()
    {
        /// Fade towards target. Call callback function when done.
        if (fading)
        {
            fadeTimer += fadingIn ? Time.unscaledDeltaTime : -Time.unscaledDeltaTime;
            if (fadeTimer >= fadeTime)
            {
                fadeTimer = fadeTime;
                fading = false;
            }
            if (fadeTimer <= 0)
            {
                fadeTimer = 0;
                fading = false;
            }

            // With fadeTime 0.1, a fade in from 0 reaches alpha 0.5 after 0.05 seconds.
            canvasGroup.alpha = fadeTimer / fadeTime;

            if (!fading && onFadeComplete != null)
            {
                onFadeComplete();
            }
        }
    }

    public void FadeIn(System.Action onFadeComplete = null, bool forceReset = false)
    {
        this.onFadeComplete = onFadeComplete;

        fading = true;
        fadingIn = true;

        // Without forceReset a fade starts from the current alpha, so reversing mid-fade causes no
        // jump.
        if (forceReset)
        {
            fadeTimer = 0;
            canvasGroup.alpha = 0;
        }
    }

    public void FadeOut(System.Action onFadeComplete = null, bool forceReset = false)
    {
        this.onFadeComplete = onFadeComplete;

        fading = true;
        fadingIn = false;

        if (forceReset)
        {
            fadeTimer = fadeTime;
            canvasGroup.alpha = 1;
        }
    }

    /// <summary>
    /// Is faded in.
    /// </summary>
    public bool FadedIn
    {
        get
        {
            if (canvasGroup == null)
            {
                Init();
            }
            return (!fading && canvasGroup.alpha >= 1);
        }
    }

    /// <summary>
    /// Is faded out.
    /// </summary>
    public bool FadedOut
    {
        get
        {
            if (canvasGroup == null)
            {
                Init();
            }
            return (!fading && canvasGroup.alpha <= 0);
        }
    }
}
