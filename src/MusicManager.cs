using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades the music out and back in around track changes. It plays the default track outside play
/// and a random list entry when spawning starts.
/// </summary>
public class MusicManager : MonoBehaviour
{
    private const float transitionTime = 1.0f;
    /// <summary>
    /// The music volume times transitionTime; the default track starts at full volume.
    /// </summary>
    private float curTime = transitionTime;

    public List<string> musicList = new List<string>();
    public string defaultTrack = "BoxCat_Games_-_02_-_Mt_Fox_Shop";

    Coroutine transitionCo;

    /// <summary>
    /// The handlers are removed in OnDestroy, so the static events never call a destroyed manager.
    /// </summary>
    private void Awake()
    {
        GameController.StartSpawnEvent += GameController_StartSpawnEvent;
        GameController.EndGame += GameController_EndGame;
        GameController.CancelGame += GameController_EndGame;
    }

    // Start is called before the first frame update
    void Start()
    {
        SoundController.instance.PlayMusic(defaultTrack);
    }

    private void OnDestroy()
    {
        GameController.StartSpawnEvent -= GameController_StartSpawnEvent;
        GameController.EndGame -= GameController_EndGame;
        GameController.CancelGame -= GameController_EndGame;
    }

    void GameController_EndGame()
    {
        // Stopping the running fade first keeps two coroutines from fighting over curTime and the
        // volume.
        if (transitionCo != null)
        {
            StopCoroutine(transitionCo);
        }
        transitionCo = StartCoroutine(TransitionTo(defaultTrack));
  
    }

    void GameController_StartSpawnEvent()
    {
        // With an empty list, the current track keeps playing.
        if (musicList.Count > 0)
        {
            if (transitionCo != null)
            {
                StopCoroutine(transitionCo);
            }

            transitionCo = StartCoroutine(TransitionTo(musicList[Random.Range(0, musicList.Count)]));

        }
    }

    /// <summary>
    /// Fades out from the current volume (one second from full), swaps the clip, then fades back in
    /// over one second. It uses unscaled time, so the fade still runs when timeScale is 0. Volume is
    /// clamped to 0..1, e.g. 0.4 s into a fade-out from full gives 0.6.
    /// </summary>
    IEnumerator TransitionTo(string newSong)
    {
        while (curTime > 0)
        {
            curTime-=Time.unscaledDeltaTime;
            if (curTime < 0)
            {
                curTime = 0;
            }
            SoundController.instance.SetMusicClipVolume(curTime / transitionTime);
            yield return new WaitForEndOfFrame();
        }

        SoundController.instance.PlayMusic(newSong);
        while (curTime < transitionTime)
        {
            curTime += Time.unscaledDeltaTime;
            if (curTime > transitionTime)
            {
                curTime = transitionTime;
            }
            SoundController.instance.SetMusicClipVolume(curTime/transitionTime);
            yield return new WaitForEndOfFrame();
        }
    }
}
