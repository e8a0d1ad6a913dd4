/*
 * On each enable, waits to frame end so the borrower can set the clip, then calls ReleaseAfter
 * with the clip length plus 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReturnOnAudioClipEnd : MonoPoolable
{
    private void OnEnable()
    {
        StartCoroutine(DoOnEnable());
    }

    private IEnumerator DoOnEnable()
    {
        yield return new WaitForEndOfFrame();
        var source = GetComponent<AudioSource>();
        ReleaseAfter(source.clip.length + 0.1f);
    }
}
