/*
 * Destroys its game object after a delay, using a coroutine that first waits the given seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestroyAfterTime : MonoBehaviour {
    public void DestroyAfter(float time)
    {
        StartCoroutine(DoDestroyAfter(time));
    }

    IEnumerator DoDestroyAfter(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
