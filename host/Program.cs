// The start: does the engine's part (scenes are not written). Boots the stand-in, creates the start class of each
// scene that the code asks for, and runs frames.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 1200;
		SceneManager.LoadScene("Splash");
		for (int i = 0; i < frames && !Engine.quitRequested; i++)
		{
			if (Engine.requestedScene != null)
			{
				string scene = Engine.requestedScene;
				Engine.requestedScene = null;
				Console.WriteLine("scene " + scene + ": " + Scenes.Start(scene));
			}
			Engine.RunFrame();
		}
		return Engine.exceptions.Count == 0 ? 0 : 1;
	}
}
