/*
 * On start, plays one of two music tracks with about even odds.
 */
using UnityEngine;

public class RandomMusic : MonoBehaviour
{
    void Start()
    {
        if(Random.Range(0.0f, 1.0f) > 0.5f)
            SoundController.instance.PlayMusic("BoxCat_04");
        else
            SoundController.instance.PlayMusic("BoxCat_29");
    }
}
