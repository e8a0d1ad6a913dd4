// Stand-in for UnityEngine.Screen and UnityEngine.Resolution (the Unity engine): the display's density and size, set by the player or the tests (nothing is shown).
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		/// <summary>Dots per inch; 160 is the density the drag threshold is scaled against.</summary>
		public static float dpi { get; set; } = 160f;

		/// <summary>The display's size; 1280 x 800 until set.</summary>
		public static Resolution currentResolution { get; set; } = new Resolution { width = 1280, height = 800 };
	}
}
