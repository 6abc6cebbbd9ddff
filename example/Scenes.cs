using UnityEngine;

/// <summary>The scenes of the build, as Unity's build settings list them.</summary>
public static class Scenes
{
	public static void Register ()
	{
		SceneKit.PressAreas.Clear ();
		Commands.ShowLevel = null;
		Host.RegisterScene (0, "MainMenu", MainMenuScene.Build);
		Host.RegisterScene (1, "Level", LevelScene.Build);
		Host.RegisterScene (2, "CarUpgrades", CarUpgradesScene.Build);
	}

	/// <summary>Loads the first scene, as the player does at launch.</summary>
	public static void Start ()
	{
		Application.LoadLevel (0);
		Host.Step ();
	}
}
