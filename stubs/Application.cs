// Stand-in for UnityEngine.Application (the Unity engine): the folder for saved data (set by the player and
// the tests) and the request to quit, which the player acts on.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");

		/// <summary>Set by Quit; the player ends when it is true.</summary>
		public static bool quitRequested;

		/// <summary>The folder for saved data; it exists whenever it is read.</summary>
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void Quit()
		{
			quitRequested = true;
		}
	}
}
