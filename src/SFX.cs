/*
 * One sound effect entry read from XML. Its Clip loads from Resources on first use and is then
 * cached; a failed load returns null and is retried on the next access.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SFX
{
    public string Key { get; set; }

    public string Resource { get; set; }

    public float Volume { get; set; }

    public bool HasCap { get; set; }

    public int CapValue { get; set; }

    public AudioClip _clip;
    public AudioClip Clip
    {
        get
        {
            if (_clip == null)
            {
                _clip = Resources.Load<AudioClip>(Resource);
            }

            return _clip;
        }
    }
}
