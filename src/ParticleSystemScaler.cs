/*
 * Animates a particle system's constant start size between two values over a set time, then runs
 * an optional callback. Init reads the original constant size once as defaultSize. Enlarge goes
 * from zero up to that size and Shrink from it down to zero. Both go through Scale, which stores
 * the parameters and restarts the DoScale coroutine.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemScaler : MonoBehaviour
{

    private ParticleSystem.MainModule particleModule;

    private bool initialised = false;

    private float defaultSize = 1f;
    private float scaleTimer = 0f;
    private float scaleTime = 0.1f;
    private float scaleStart;
    private float scaleEnd;
    private System.Action onScaleComplete;

    // Use this for initialization
    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (!initialised)
        {
            particleModule = GetComponent<ParticleSystem>().main;
            defaultSize = particleModule.startSize.constant;
            initialised = true;
        }
    }

    public void Enlarge(float scaleTime = 0.1f, System.Action onScaleComplete = null)
    {

        Init();

        float startScale = 0f;
        float endScale = defaultSize;
        Scale(startScale, endScale, scaleTime, onScaleComplete);
    }

    public void Shrink(float scaleTime = 0.1f, System.Action onScaleComplete = null)
    {
        Init();
        float startScale = defaultSize;
        float endScale = 0f;

        Scale(startScale, endScale, scaleTime, onScaleComplete);
    }

    public void Scale(float scaleStart, float scaleEnd, float scaleTime = 0.1f, System.Action onScaleComplete = null)
    {
        scaleTimer = 0f;
        this.scaleTime = scaleTime;
        this.scaleStart = scaleStart;
        this.scaleEnd = scaleEnd;
        this.onScaleComplete = onScaleComplete;

        // A new scale replaces one already running.
        StopAllCoroutines();
        StartCoroutine(DoScale());
    }

    private IEnumerator DoScale()
    {
        particleModule.startSize = scaleStart;

        while (scaleTimer < scaleTime)
        {
            scaleTimer += Time.deltaTime;
            // Intermediate sizes are clamped to the range 0 to defaultSize, so a larger end value
            // only takes effect at the final assignment after the loop. For example, start 0, end
            // 2, time 0.1 and timer 0.05 give 1 before clamping.
            particleModule.startSize = Mathf.Clamp(scaleStart + (scaleEnd - scaleStart) * (scaleTimer / scaleTime), 0f, defaultSize);
            yield return new WaitForEndOfFrame();
        }

        particleModule.startSize = scaleEnd;

        if (onScaleComplete != null)
        {
            onScaleComplete();
        }
    }
}
