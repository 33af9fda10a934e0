using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program the way the host does: a new process state, a save folder of its own, and frames that start
// each scene the code asks for.
public static class Play
{
	static string saveFolder;

	// A new start of the program; keepSave keeps the save folder of the last start.
	public static void NewProgram(bool keepSave = false)
	{
		Engine.Reset();
		RCPlayerPrefs._dataInstance = null;
		SaveControl.SelectedPlayerProfile = "";
		if (!keepSave || saveFolder == null) saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
	}

	// Runs frames until the condition holds (false when it never did); returns the scenes started on the way.
	public static List<string> Until(Func<bool> done, int maxFrames = 3000)
	{
		List<string> scenes = new List<string>();
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			if (Engine.requestedScene != null) scenes.Add(Engine.requestedScene);
			Program.Frame();
		}
		Assert.Empty(Engine.exceptions);
		Assert.True(done(), "the condition was not reached; scenes: " + string.Join(" > ", scenes));
		return scenes;
	}

	public static void Frames(int n)
	{
		int i = 0;
		Until(() => i++ >= n, n + 1);
	}
}
