using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A fresh world for each test: the engine stand-in reset with a new prefs file, the player data
/// singleton and the game's static state forgotten, the phone stand-in cleared, the example's
/// scenes registered.
/// </summary>
public static class World
{
	public static string PrefsPath;

	public static void Fresh (bool loadMenu = true)
	{
		string dir = Path.Combine (Path.GetTempPath (), "racing-tests", Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (dir);
		PrefsPath = Path.Combine (dir, "prefs.txt");
		Launch (loadMenu);
	}

	/// <summary>
	/// The player leaves the app (it is paused, as Android does) and starts it again: a new process
	/// with the same prefs file, so only what was saved is still there.
	/// </summary>
	public static void Restart ()
	{
		Host.PauseApplication (true);
		Launch (true);
	}

	static void Launch (bool loadMenu)
	{
		Host.Reset (PrefsPath);
		ForgetPlayerData ();
		SetStatic (typeof (MainMenuManager), "instance", null);
		SetStatic (typeof (AppEventHandler), "instance", null);
		LabCave.Bridge.ResetForTest ();
		foreach (FieldInfo f in typeof (LabCave.Bridge).GetFields (BindingFlags.NonPublic | BindingFlags.Static))
			if (typeof (Delegate).IsAssignableFrom (f.FieldType))
				f.SetValue (null, null);
		Scenes.Register ();
		if (loadMenu)
		{
			Scenes.Start ();
			Host.Step ();   // the menu's first frame (Start), as the player shows it before any command
		}
	}

	/// <summary>The next SingletonManager.Instance loads the player data anew from PlayerPrefs.</summary>
	public static void ForgetPlayerData ()
	{
		SetStatic (typeof (SingletonManager), "instance", null);
	}

	/// <summary>Runs the player's commands and returns what they printed.</summary>
	public static string Run (params string[] commands)
	{
		StringWriter output = new StringWriter ();
		TextWriter console = Console.Out;
		TextWriter commandsOut = Commands.Out;
		Console.SetOut (output);
		Commands.Out = output;
		try
		{
			foreach (string c in commands)
				Commands.Run (c);
		} finally
		{
			Console.SetOut (console);
			Commands.Out = commandsOut;
		}
		return output.ToString ();
	}

	static void SetStatic (Type type, string name, object value)
	{
		type.GetField (name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue (null, value);
	}
}
