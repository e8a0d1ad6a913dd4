// Stand-in for UnityEngine.AudioSource (the Unity engine): plays a clip silently, reporting isPlaying until Stop or the clip's length has passed in unscaled time.
namespace UnityEngine
{
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;

		bool started;
		float startedAt;

		/// <summary>True after Play, until Stop or until clip.length seconds of unscaled time; false with no clip.</summary>
		public bool isPlaying
		{
			get { return started && clip != null && Time.unscaledTime - startedAt < clip.length; }
		}

		/// <summary>Starts the clip from the beginning.</summary>
		public void Play()
		{
			started = true;
			startedAt = Time.unscaledTime;
		}

		public void Stop()
		{
			started = false;
		}
	}
}
