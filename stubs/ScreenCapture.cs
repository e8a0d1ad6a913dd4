// Stand-in for UnityEngine.ScreenCapture (the Unity engine): nothing is drawn, so no screenshot is written.
namespace UnityEngine
{
	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename)
		{
		}
	}
}
