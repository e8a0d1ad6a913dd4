/*
 * Owns the game's audio output: mixer volume per channel, one music source, and pooled
 * sound-effect objects parented under itself. Awake maps each SoundChannel to its mixer group and
 * loads the prefabs. Start then applies the player's saved on/off flags and levels from
 * PlayerDataManager. PlayMusic creates the music source on first use, and PlaySFX borrows a pooled
 * source for each sound, limited per key when the effect has a cap.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class SoundController : MonoSingleton<SoundController>
{
    public AudioMixer mixer;

    GameObject MusicPrefab;
    GameObject SFXPrefab;
    AudioSource music;
    
    const int MIN_SOUND_DB = -25;
    const int MAX_SOUND_DB = 10;


    Dictionary<SoundChannel, AudioMixerGroup> audioGroups = new Dictionary<SoundChannel, AudioMixerGroup>();


    public SoundController() : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        foreach (SoundChannel channel in System.Enum.GetValues(typeof(SoundChannel)))
        {
            // FindMatchingGroups matches by path, so a channel name can hit several groups; only a
            // single match is kept, and SetAudioLevel skips unmapped channels.
            AudioMixerGroup[] groups = mixer.FindMatchingGroups(channel.ToString());

            if (groups.Length != 1)
            {
                Debug.LogError("Audio group error " + channel.ToString() + " " + groups.Length);
            }
            else
            {
                audioGroups.Add(channel, groups[0]);
            }
        }

        MusicPrefab = Resources.Load<GameObject>("Audio/Objects/Music");
        SFXPrefab = Resources.Load<GameObject>("Audio/Objects/SFX");

    }

    private bool sfxEnabled = true;
    private bool musicEnabled = true;

    void Start()
    {
        UpdateSFXStatus();
        // Applying the music flag also stops music that another component started before this
        // Start ran, while the flag still held its default of true.
        UpdateMusicStatus();
        UpdateSFXLevel();
        UpdateMusicLevel();
    }

    public void UpdateSFXLevel()
    {
        SetAudioLevel(SoundChannel.SFX, PlayerDataManager.instance.SFXLevel);
    }

    public void UpdateMusicLevel()
    {
        SetAudioLevel(SoundChannel.Music, PlayerDataManager.instance.MusicLevel);
    }

    public void UpdateSFXStatus()
    {
        sfxEnabled = PlayerDataManager.instance.SFXEnabled;
    }

    public void UpdateMusicStatus()
    {
        musicEnabled = PlayerDataManager.instance.MusicEnabled;

        if (musicEnabled)
        {
            ContinueMusic();
        } else
        {
            StopMusic();
        }
    }

    private void SetAudioLevel(SoundChannel soundChannel, int volume)
    {
        if (audioGroups.ContainsKey(soundChannel))
        {
            // Maps a 0–100 level onto -25 to 10 dB with truncation: 50 gives 35 × 0.5 = 17.5, cut
            // to 17, so -8 dB. The mixer parameter is the lowercased channel name plus "Volume",
            // e.g. "sfxVolume".
            int db_range = MAX_SOUND_DB - MIN_SOUND_DB;
            float vol = db_range * (volume /100f);
            int targetVolume = MIN_SOUND_DB + (int)vol;
            mixer.SetFloat(soundChannel.ToString().ToLower() + "Volume", targetVolume);
            
        }
    }

    public void PlayMusic(string audioName)
    { 
        if (music == null)
        {
            music = Instantiate(MusicPrefab, transform).GetComponent<AudioSource>();
        }

        // The clip is swapped even when music is off, so turning music on later plays this track
        // through ContinueMusic.
        music.clip = Resources.Load<AudioClip>(GameDefinitions.MUSIC_LOCATION + audioName);
        if (musicEnabled)
        {
            music.Play();
        }
    }

    /// <summary>
    /// Requires PlayMusic to have created the music source first.
    /// </summary>
    public void SetMusicClipVolume(float value)
    {
        music.volume = value;
    }

    public void ContinueMusic()
    {
        if (music != null && !music.isPlaying)
        {
            music.Play();
        }
    }

    public void StopMusic()
    {
        if (music != null && music.isPlaying)
        {
            music.Stop();
        }
    }

    public void PlaySFX(string key, bool hasExemption = false)
    {

        // hasExemption lets a sound play even when effects are switched off.
        if(sfxEnabled || hasExemption)
        {
            SFX sfx = SFXLoader.instance.GetSFXForKey(key);
           
            if (sfx != null)
            {
                bool canLaunch = false;
                if (sfx.HasCap)
                {
                    int count = 0;
                    // Counts child objects named after the key, since each played source is
                    // renamed to its key; e.g. with CapValue 2 and two such children, the request
                    // is dropped.
                    foreach (Transform audio in transform)
                    {
                        if(audio.name == key)
                        {
                            count++;
                        }
                    }

                    canLaunch = count < sfx.CapValue;
                }
                else
                {
                    canLaunch = true;
                }



                if (canLaunch)
                {
                    GameObject sfxObject = ObjectPool.instance.Borrow("Audio/Objects/SFX", transform);
                    AudioSource source = sfxObject.GetComponent<AudioSource>();

                    source.clip = sfx.Clip;
                    source.volume = sfx.Volume;
                    source.name = sfx.Key;
                    source.Play();
                }
            } else
            {
                Debug.LogError("Missing SFX for key " + key);
            }
        }

    }
}
