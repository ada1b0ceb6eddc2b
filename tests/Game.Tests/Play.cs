// Test helper: starts the game as the host does, in a fresh data folder, and drives it with the host's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly string DataDir;

	public Play(string dataDir = null)
	{
		DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test").FullName;
		GameSetup.Start(DataDir);
	}

	/// <summary>Runs host commands, one a line ("press SceneTitle.StartButtonDown", "frames 60", ...).</summary>
	public Play Do(params string[] commands)
	{
		foreach (string c in commands) Program.Command(c);
		return this;
	}

	/// <summary>A restart of the program on the same data folder.</summary>
	public Play Restart()
	{
		PlayerPrefs.Save();
		return new Play(DataDir);
	}

	public string Screen => Program.ScreenText();
	public string Scene => EngineHost.SceneName;
	public bool Saw(string evt) => EngineHost.Events.Contains(evt);
	public T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
