/*
 * Builds a key-to-effect lookup from the Resources file XML/SFX once, when the singleton is
 * constructed. Lookups return null for a null or unknown key.
 */
using UnityEngine;
using System.Collections.Generic;

public class SFXLoader : Singleton<SFXLoader> {

	private Dictionary<string, SFX> SoundEffects = new Dictionary<string, SFX>();

	public SFXLoader() {
		LoadSoundEffects();
	}

	private void LoadSoundEffects() {

		if (SoundEffects.Count > 0) {
			return;
		}
		
		SFXCollection collection = SFXCollection.LoadFromPath("XML/SFX");
		
		foreach (SFX sfx in collection.SoundEffects) {
			// Dictionary.Add throws on a repeated key, so each Key in the file must be unique.
			SoundEffects.Add(sfx.Key, sfx);
		}
	}

    public SFX GetSFXForKey(string key)
    {
        if (key == null)
        {
            return null;
        }

        if (SoundEffects.ContainsKey(key))
        {
            return SoundEffects[key];
        }

        return null;
    }

}
