using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The Unity player's part: registers the game's scenes, loads the main menu and turns typed
/// commands into input until quit or the end of input.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable ("GAME_PREFS");
		if (string.IsNullOrEmpty (prefs))
			prefs = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "racing-game", "prefs.txt");
		Directory.CreateDirectory (Path.GetDirectoryName (Path.GetFullPath (prefs)));
		Host.Reset (prefs);
		Console.WriteLine ("prefs: " + Path.GetFullPath (prefs));
		Console.WriteLine ("log: " + Path.ChangeExtension (Path.GetFullPath (prefs), ".log"));
		Scenes.Register ();
		Scenes.Start ();
		Host.Step ();   // the first frame (Start) runs before the player can touch anything
		Console.WriteLine (Commands.Help);
		string line;
		while ((line = Console.ReadLine ()) != null && Commands.Run (line))
		{
		}
		// Leaving the app pauses it, as Android does, before the process ends.
		Host.PauseApplication (true);
	}
}
