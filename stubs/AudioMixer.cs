// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup (the Unity engine): named groups and stored parameter values; nothing is mixed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>A mixer with one group per name, e.g. new AudioMixer("Music", "SFX").</summary>
		public AudioMixer(params string[] groupNames)
		{
			groups = new List<AudioMixerGroup>();
			foreach (string groupName in groupNames)
			{
				groups.Add(new AudioMixerGroup(groupName));
			}
		}

		public List<AudioMixerGroup> groups { get; private set; }

		/// <summary>The groups whose name is subPath, ignoring case.</summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			return groups.FindAll(g => string.Equals(g.name, subPath, StringComparison.OrdinalIgnoreCase)).ToArray();
		}

		/// <summary>Stores the value under name; always true.</summary>
		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		/// <summary>The value last set under name; false (and 0) when none was.</summary>
		public bool GetFloat(string name, out float value)
		{
			return parameters.TryGetValue(name, out value);
		}
	}

	public class AudioMixerGroup : Object
	{
		internal AudioMixerGroup(string groupName)
		{
			name = groupName;
		}
	}
}
