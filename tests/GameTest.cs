// Test helpers: the scene the player builds, in a fresh data folder, driven by the player's own
// commands, with the console captured.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected readonly string dataPath = Directory.CreateTempSubdirectory("game").FullName;

	protected GameTest(GameMode mode = GameMode.Play)
	{
		Console.SetOut(output);
		Directory.SetCurrentDirectory(dataPath);
		Application.quitRequested = false;
		Application.persistentDataPath = dataPath;
		PlayerDataManager.instance.ResetData();
		Scene.Build(mode);
	}

	/// <summary>Runs the player's command lines; returns what they printed.</summary>
	protected string Run(string lines)
	{
		int start = output.GetStringBuilder().Length;
		Commands.Run(new StringReader(lines));
		return output.ToString().Substring(start);
	}

	protected static GameController Game { get { return GameController.instance; } }
	protected static PlayerDataManager Data { get { return PlayerDataManager.instance; } }

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	/// <summary>Every live, active T.</summary>
	protected static T[] All<T>()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	/// <summary>A script that throws fails the test, though the engine goes on.</summary>
	public void Dispose()
	{
		var thrown = EngineLoop.Exceptions.ConvertAll(e => e.ToString());
		EngineLoop.Clear();
		Console.SetOut(console);
		Assert.True(thrown.Count == 0, string.Join("\n", thrown));
	}
}
