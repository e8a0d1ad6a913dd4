using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys its object once the clip's length has elapsed. An AudioSource with a clip must be
/// present when Start runs.
/// </summary>
public class DestroyOnAudioClipEnd : MonoBehaviour
{
    // Start is called before the first frame update
    IEnumerator Start()
    {
        var source = GetComponent<AudioSource>();
        yield return new WaitForSeconds(source.clip.length);
        Destroy(gameObject);
    }
}
