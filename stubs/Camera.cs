// Stand-in for UnityEngine.Camera (the Unity engine): finds the main camera and maps between world and screen points; nothing is rendered.
namespace UnityEngine
{
	public class Camera : Component
	{
		public bool enabled = true;

		/// <summary>The first live, enabled camera whose object is tagged MainCamera; null when none.</summary>
		public static Camera main
		{
			get
			{
				foreach (Object found in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera camera = found as Camera;
					if (camera != null && camera.enabled && camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>The screen point is the world x and y; z (the depth) is kept.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}

		/// <summary>The inverse of WorldToScreenPoint: x and y as given, the depth kept as z.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}
