// The start: `player [play|edit|test]` builds the scene in that mode and runs the commands read from
// standard input, keeping the player data in ./PersistentData.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string word = args.Length == 0 ? "play" : args[0].ToLowerInvariant();
		GameMode mode = word == "edit" ? GameMode.Edit : word == "test" ? GameMode.Test : GameMode.Play;
		if (args.Length > 1 || mode == GameMode.Play && word != "play")
		{
			Console.Error.WriteLine("usage: player [play|edit|test]");
			return 2;
		}
		Application.persistentDataPath = Directory.CreateDirectory("PersistentData").FullName;
		Scene.Build(mode);
		// The engine shows the scene's first frame before the user can act on it.
		Commands.Wait(Commands.FrameTime);
		Commands.Run(Console.In);
		return 0;
	}
}
