/*
 * Lets a pooled object hand itself back to ObjectPool under releaseKey, either at once or after a
 * delay; a pending delayed release is cancelled when a new one is scheduled or when Release runs
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonoPoolable : MonoBehaviour
{
    public string releaseKey = string.Empty;
    private Coroutine releaseCo;

    public void Release()
    {
        if(releaseCo != null)
        {
            StopCoroutine(releaseCo);
            releaseCo = null;
        }

        ObjectPool.instance.Return(releaseKey, gameObject);
    }

    public void ReleaseAfter(float seconds = 2f)
    {
        if(releaseCo != null)
        {
            StopCoroutine(releaseCo);
        }

        releaseCo = StartCoroutine(DoReleaseAfter(seconds));
    }

    private IEnumerator DoReleaseAfter(float seconds = 2f)
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still runs while the game is
        // paused.
        yield return new WaitForSecondsRealtime(seconds);
        Release();
    }
}
