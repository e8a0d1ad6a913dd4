// Stand-in for UnityEngine.Input and UnityEngine.KeyCode (the Unity engine): keys held for one frame, as the
// player or a test feeds them with HoldForNextFrame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>The keys the scripts read.</summary>
	public enum KeyCode
	{
		C = 99,
		N = 110,
		O = 111,
		Q = 113,
		S = 115,
		V = 118,
		W = 119,
		X = 120,
		Z = 122,
		LeftShift = 304
	}

	public static class Input
	{
		static HashSet<KeyCode> next = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();

		/// <summary>The key is down (GetKey and GetKeyDown true) during the next EngineLoop.Step only.</summary>
		public static void HoldForNextFrame(KeyCode key)
		{
			next.Add(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return held.Contains(key);
		}

		internal static void BeginFrame()
		{
			held = next;
			next = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			held.Clear();
		}

		internal static void Clear()
		{
			held.Clear();
			next.Clear();
		}
	}
}
