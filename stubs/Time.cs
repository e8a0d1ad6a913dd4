// Stand-in for UnityEngine.Time (the Unity engine): the frame's delta (real delta times timeScale), the real
// delta, the time scale and the clocks; EngineLoop.Step sets them.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float timeScale { get; set; } = 1f;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get { return (float)EngineLoop.time; } }

		/// <summary>Real seconds since the start.</summary>
		public static float unscaledTime { get { return (float)EngineLoop.unscaledTime; } }
	}
}
