/*
 * Fades a particle system's start colour alpha in or out over a set time, then runs an optional
 * callback. Init caches the main module and the original start colour once, so every fade keeps
 * that colour's RGB and changes only alpha. Fade stores its parameters in fields that the DoFade
 * coroutine reads each frame.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemFader : MonoBehaviour {

    private ParticleSystem.MainModule particleModule;

    private bool initialised = false;

    private Color col;
    private float fadeTime;
    private float fadeTimer = 0f;
    private System.Action onFadeComplete;
    private bool fadingIn;

    // Use this for initialization
    void Awake ()
    {
        Init();
    }

    private void Init()
    {
        if (!initialised)
        {
            particleModule = GetComponent<ParticleSystem>().main;
            col = particleModule.startColor.color;
            initialised = true;
        }
    }

    public void FadeIn(float fadeTime = 0.1f, System.Action onFadeComplete = null)
    {
        Init();
        Fade(true, fadeTime, onFadeComplete);
    }

    public void FadeOut(float fadeTime = 0.1f, System.Action onFadeComplete = null)
    {
        Init();
        Fade(false, fadeTime, onFadeComplete);
    }

    public void Fade(bool fadingIn, float fadeTime = 0.1f, System.Action onFadeComplete = null)
    {
        fadeTimer = 0f;
        this.fadeTime = fadeTime;
        this.fadingIn = fadingIn;
        this.onFadeComplete = onFadeComplete;

        // A new fade replaces one already running.
        StopAllCoroutines();
        StartCoroutine(DoFade());
    }

    private IEnumerator DoFade()
    {
        while (fadeTimer < fadeTime)
        {
            SetAlpha();

            fadeTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Setting the timer to fadeTime makes the last SetAlpha land exactly on 1 or 0, since the
        // loop can exit having overshot.
        fadeTimer = fadeTime;
        SetAlpha();

        if (onFadeComplete != null)
        {
            onFadeComplete();
        }
    }

    private void SetAlpha()
    {
        Color c = col;
        // With fadeTime 0.1 and fadeTimer 0.025, fading in gives alpha 0.25 and fading out gives
        // 0.75.
        c.a = (fadingIn ? (fadeTimer / fadeTime) : (1f - fadeTimer / fadeTime));
        particleModule.startColor = c;
    }
}
