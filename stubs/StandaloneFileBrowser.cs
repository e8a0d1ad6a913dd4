// Stand-in for SFB.StandaloneFileBrowser (the Unity Standalone File Browser, an outside plugin): a dialog prints its title and takes the chosen path as the next console input line; an empty line or the input's end cancels.
using System;

namespace SFB
{
	public static class StandaloneFileBrowser
	{
		/// <summary>The chosen paths: one, or none when cancelled.</summary>
		public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
		{
			string path = Ask(title);
			return path.Length == 0 ? new string[0] : new string[] { path };
		}

		/// <summary>The chosen path, or an empty string when cancelled.</summary>
		public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
		{
			return Ask(title);
		}

		static string Ask(string title)
		{
			Console.Out.WriteLine(title);
			string line = Console.In.ReadLine();
			return line == null ? string.Empty : line.Trim();
		}
	}
}
