// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime and
// WaitForEndOfFrame (the Unity engine): what a coroutine is and what it may wait for; EngineLoop runs them.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine, as StartCoroutine returns it; StopCoroutine takes it.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;

		internal Coroutine()
		{
		}
	}

	/// <summary>Waits the seconds in scaled time (Time.timeScale applies).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Waits the seconds in real time (Time.timeScale does not apply).</summary>
	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}
	}

	/// <summary>Waits for the end of the current frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
