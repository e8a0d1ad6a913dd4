using UnityEngine;
using System.Collections;

/// <summary>
/// Grows an object in from nothing to its own scale, or shrinks it away to nothing, after a delay,
/// in scaled time. At the end the IReactToScaleComplete components on the object and below it are
/// told, then the callback runs. A ParticleSystemScaler or ParticleSystemFader on the object scales
/// or fades along with it.
/// </summary>
public class WorldObjectScaler : MonoBehaviour
{
    private bool initialised = false;

    /// <summary>
    /// The scale the object had when the scaler was added, which Enlarge grows back to.
    /// </summary>
    private Vector3 defaultScale = Vector3.one;

    /// <summary>
    /// Kept so a new Enlarge or Shrink replaces the one still running.
    /// </summary>
    private Coroutine scaleCo;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (!initialised)
        {
            defaultScale = transform.localScale;
            initialised = true;
        }
    }

    /// <summary>
    /// The object is at nothing from the call on, through the delay.
    /// </summary>
    public void Enlarge(float delay, float time, System.Action onComplete = null)
    {
        Init();
        transform.localScale = Vector3.zero;
        StartScale(true, delay, time, onComplete);
    }

    /// <summary>
    /// The object keeps its scale through the delay, then shrinks from there.
    /// </summary>
    public void Shrink(float delay, float time, System.Action onComplete = null)
    {
        Init();
        StartScale(false, delay, time, onComplete);
    }

    private void StartScale(bool enlarging, float delay, float time, System.Action onComplete)
    {
        if (scaleCo != null)
        {
            StopCoroutine(scaleCo);
        }
        scaleCo = StartCoroutine(DoScale(enlarging, delay, time, onComplete));
    }

    private IEnumerator DoScale(bool enlarging, float delay, float time, System.Action onComplete)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        foreach (ParticleSystemScaler particleScaler in GetComponents<ParticleSystemScaler>())
        {
            if (enlarging)
            {
                particleScaler.Enlarge(time);
            }
            else
            {
                particleScaler.Shrink(time);
            }
        }
        foreach (ParticleSystemFader particleFader in GetComponents<ParticleSystemFader>())
        {
            if (enlarging)
            {
                particleFader.FadeIn(time);
            }
            else
            {
                particleFader.FadeOut(time);
            }
        }

        Vector3 scaleStart = enlarging ? Vector3.zero : transform.localScale;
        Vector3 scaleEnd = enlarging ? defaultScale : Vector3.zero;
        float scaleTimer = 0f;
        while (scaleTimer < time)
        {
            scaleTimer += Time.deltaTime;
            transform.localScale = Vector3.Lerp(scaleStart, scaleEnd, scaleTimer / time);
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = scaleEnd;
        // Cleared before the callbacks, so one that starts a new scale is not stopped by it.
        scaleCo = null;

        // Components on inactive children are told too, so they are right once shown.
        foreach (IReactToScaleComplete reactor in GetComponentsInChildren<IReactToScaleComplete>(true))
        {
            if (enlarging)
            {
                reactor.OnEnlargeComplete();
            }
            else
            {
                reactor.OnShrinkComplete();
            }
        }

        if (onComplete != null)
        {
            onComplete();
        }
    }
}
