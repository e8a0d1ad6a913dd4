// Stand-in for UnityEngine.AudioClip (the Unity engine): a sound asset known by its name and length; it holds no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		float seconds;

		/// <summary>Public and parameterless, so XmlSerializer can handle SFX._clip.</summary>
		public AudioClip()
		{
		}

		/// <summary>Length in seconds (from the WAV header when loaded from Resources).</summary>
		public float length { get { return seconds; } }

		internal void SetLength(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
