using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the host on a fresh data folder and keeps what it prints.</summary>
public class Game
{
	public readonly List<string> Output = new List<string>();
	public readonly string DataPath;

	public Game(string dataPath = null, string bands = null)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Environment.SetEnvironmentVariable("GAME_SEED", "7");
		Environment.SetEnvironmentVariable("BAND_UUIDS", bands);
		Engine.Print = Output.Add;
		// A new process starts with the game's static state fresh.
		CommonManager.SetUsingRenvevex(false);
		CommonManager.SetSettingViewTransitionState(false);
		CommonManager.SetPreviousSceneName(null);
		Host.Start();
	}

	public Game Do(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
		return this;
	}

	public string Scene { get { return Application.loadedLevelName; } }

	public bool Printed(string text) { return Output.Any(l => l.Contains(text)); }

	public T Find<T>() where T : Component
	{
		return Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	/// <summary>Boots the game and plays through both splash screens to Start.</summary>
	public static Game AtStart(string dataPath = null, string bands = null)
	{
		return new Game(dataPath, bands).Do("wait 5.5");
	}
}
