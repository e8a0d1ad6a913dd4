// Stand-in for UnityEngine.SceneManagement.SceneManager (the Unity engine): loading a scene destroys every object
// not kept with DontDestroyOnLoad, then asks the player (sceneBuilder) to build the named scene.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Builds the named scene; set by the player and the tests.</summary>
		public static Action<string> sceneBuilder;

		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in EngineLoop.objects.Where(o => o.transform.parent is null && !o.keepOnLoad).ToArray())
				EngineLoop.DestroyNow(go);
			sceneBuilder?.Invoke(sceneName);
		}
	}
}
