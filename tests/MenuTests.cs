using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu's jobs and their rules, played as the player types them.</summary>
public class MenuTests
{
	// The coins, the sound sprite, the social buttons and the music are up at once, the screen
	// fades in, and the camera goes from the first car to the saved one.
	[Fact]
	public void OpeningTheMenuShowsItsStateAndGlidesToTheSelectedCar ()
	{
		World.Fresh (false);
		SingletonManager.Instance.CoinsEarned = 321;
		SingletonManager.Instance.indexSelectedCar = 2;
		Scenes.Start ();
		bool fadedIn = false;
		UnityEngine.Object.FindObjectOfType<ScreenFadeInOut> ().finishFadeIn += () => fadedIn = true;
		Host.Step ();

		Assert.True (Look.CameraAt (0));
		string show = Look.Show ();
		Assert.Contains ("Coins=\"321\"", show);
		Assert.True (Look.Obj ("SoundOn").activeSelf);
		Assert.False (Look.Obj ("SoundOff").activeSelf);
		foreach (string social in new[] { "Facebook", "Twitter", "Google" })
			Assert.Contains ("MainMenuManager.OnClick" + social + "Button", Look.Line (show, "buttons:"));
		Assert.Contains (" Audio: MenuMusic", Look.Line (show, "sounds:"));
		Assert.DoesNotContain ("muted", Look.Line (show, "sounds:"));
		Assert.False (fadedIn);
		World.Run ("wait 1.1");
		Assert.True (fadedIn);
		World.Run ("wait 5");
		Assert.True (Look.CameraAt (2));
		Look.NoExceptions ();
	}

	// Arrows, tap areas and swipes go round the four cars; the camera and the engine follow; a
	// locked car shows its store price instead of the play arrow.
	[Fact]
	public void BrowsingCarsMovesTheCameraAndSwitchesTheEngine ()
	{
		World.Fresh ();
		LabCave.Bridge.ReportRefund ("com.om.downhill.super.bike.racing.fourthcar");
		World.Run ("wait 1", "click MainMenuManager.NextCar", "wait 1.5");
		AtCar (1);
		World.Run ("click TouchController.NextCar", "wait 1.5", "swipe 100 700", "wait 1.5");
		AtCar (3);
		Assert.Contains ("CarPrice=\"3,99 €\"", Look.Show ());
		Assert.False (Look.Obj ("PlayArrow").activeSelf);
		World.Run ("click MainMenuManager.PreviusCar", "wait 1.5", "click TouchController.PreviousCar", "wait 1.5", "swipe 700 100", "wait 1.5");
		AtCar (0);
		Assert.True (Look.Obj ("PlayArrow").activeSelf);
		Assert.DoesNotContain ("CarPrice", Look.Show ());
		World.Run ("click MainMenuManager.PreviusCar", "wait 1.5");
		AtCar (3);
		Look.NoExceptions ();
	}

	static void AtCar (int car)
	{
		Assert.True (Look.CameraAt (car));
		string sounds = Look.Line (Look.Show (), "sounds:");
		for (int i = 0; i < MainMenuScene.Cars; i++)
			Assert.Equal (i == car, sounds.Contains ("Car" + i + "Engine"));
	}

	// The first play goes through the fade to the level, later ones to the upgrade screen.
	[Fact]
	public void PlayGoesToTheLevelTheFirstTimeAndToTheUpgradesAfterwards ()
	{
		World.Fresh ();
		World.Run ("click MainMenuManager.LoadSelectLevelMenu", "wait 0.9");
		Assert.Equal ("MainMenu", Host.SceneName);
		World.Run ("wait 0.2");
		Assert.Equal ("Level", Host.SceneName);
		Assert.Equal (1, SingletonManager.Instance.indexSelectedLevel);

		World.Fresh ();
		SingletonManager.Instance.IsFirstTimePlaying = 0;
		World.Run ("click MainMenuManager.LoadSelectLevelMenu", "wait 1.1");
		Assert.Equal ("CarUpgrades", Host.SceneName);
	}

	// Options open over the menu (top bar gone), switch the sound off (music muted, sprite
	// switched) and on again, and close.
	[Fact]
	public void OptionsOpenSwitchTheSoundAndClose ()
	{
		World.Fresh ();
		string show = World.Run ("click MainMenuManager.EnableOptions_Button", "show");
		Assert.Equal ("panels: OptionsMenuRoot", Look.Line (show, "panels:"));
		Assert.Contains ("SoundState=\"ON\"", show);
		show = World.Run ("click MainMenuManager.SwitchSound", "show");
		Assert.Contains ("SoundState=\"OFF\"", show);
		Assert.Contains ("Audio: MenuMusic (muted)", show);
		Assert.Equal (0, SingletonManager.Instance.IsSoundEnabled);
		show = World.Run ("click MainMenuManager.SwitchSound", "click MainMenuManager.EnableMainMenu_Button", "show");
		Assert.DoesNotContain ("muted", show);
		Assert.Equal (1, SingletonManager.Instance.IsSoundEnabled);
		Assert.Equal ("panels: MainMenuRoot TopBarRoot", Look.Line (show, "panels:"));
		Look.NoExceptions ();
	}

	// Sound off reaches the next scene's sources and is still off after a restart.
	[Fact]
	public void SoundOffIsAppliedToTheNextSceneAndSurvivesARestart ()
	{
		World.Fresh ();
		SingletonManager.Instance.IsFirstTimePlaying = 0;
		World.Run ("click MainMenuManager.EnableOptions_Button", "click MainMenuManager.SwitchSound", "click MainMenuManager.EnableMainMenu_Button",
			"click MainMenuManager.LoadSelectLevelMenu", "wait 1.1", "click UpgradeManager.LoadPreviousScene", "wait 1.1");
		Assert.Equal ("MainMenu", Host.SceneName);
		Assert.Contains ("Car0Engine (muted)", Look.Line (Look.Show (), "sounds:"));

		World.Restart ();
		Assert.Equal (0, SingletonManager.Instance.IsSoundEnabled);
		string sounds = Look.Line (Look.Show (), "sounds:");
		Assert.Contains ("Car0Engine (muted)", sounds);
		Assert.DoesNotContain ("MenuMusic", sounds);
		Assert.True (Look.Obj ("SoundOff").activeSelf);
		Look.NoExceptions ();
	}

	// Feedback mail, rating page, more games (an ad when the page fails), the leaderboard
	// through the sign-in dialog; restore is not offered in the Android build.
	[Fact]
	public void OptionsExtrasReachThePhone ()
	{
		World.Fresh ();
		string said = World.Run ("click MainMenuManager.EnableOptions_Button", "click MainMenuManager.SendFeedback", "click MainMenuManager.RateUs",
			"click MainMenuManager.ShowMoreGames", "network off", "click MainMenuManager.ShowMoreGames", "network on",
			"click MainMenuManager.ShowLeaderboards", "answer yes", "click MainMenuManager.ShowLeaderboards", "click MainMenuManager.Restore");
		Assert.Contains ("[phone] mail to support@gamestudio.example: Stunt Monster Truck Racing feedback! v1.2.0 (Android)", said);
		Assert.Contains ("[phone] open store page market://details?id=com.om.downhill.super.bike.racing", said);
		Assert.Contains ("[phone] more apps page" + Environment.NewLine, said);
		Assert.Contains ("[phone] more apps page failed: no connection" + Environment.NewLine + "[phone] no interstitial ad (main-menu)", said);
		Assert.Contains ("[phone] dialog: Leaderboard:", said);
		Assert.Contains ("[phone] Google Play Games: signed in", said);
		Assert.Equal (2, Look.Count (said, "[phone] leaderboard leaderboard_best_score"));
		Assert.True (SingletonManager.Instance.GameCenterAuth);
		Assert.Contains ("no button for MainMenuManager.Restore", said);
		Look.NoExceptions ();
	}

	[Fact]
	public void ALeaderboardDialogAnsweredNoDoesNothing ()
	{
		World.Fresh ();
		string said = World.Run ("click MainMenuManager.EnableOptions_Button", "click MainMenuManager.ShowLeaderboards", "answer no");
		Assert.Contains ("[phone] dialog answered: No", said);
		Assert.DoesNotContain ("Google Play Games", said);
		Assert.DoesNotContain ("leaderboard_best_score", said);
		Assert.False (SingletonManager.Instance.GameCenterAuth);
		Assert.False (SingletonManager.Instance.ShouldShowLeaderboard);
		Assert.Null (AlleTro.Dialog.Open);
	}

	// A social button opens its page; online it disappears for good and pays once on the way
	// back; offline it pays nothing and stays.
	[Fact]
	public void SocialButtonsPayOnceWhenOnlineAndStayHiddenAfterARestart ()
	{
		World.Fresh ();
		string said = World.Run ("click MainMenuManager.OnClickFacebookButton");
		Assert.Contains ("[phone] open https://www.facebook.com/ExampleStudioGames", said);
		Assert.Equal (200, SingletonManager.Instance.CoinsEarned);
		Host.PauseApplication (true);
		Host.PauseApplication (false);
		said = World.Run ("network off", "click MainMenuManager.OnClickTwitterButton", "network on");
		Assert.Contains ("[phone] open https://twitter.com/examplestudio", said);
		Assert.Equal (200, SingletonManager.Instance.CoinsEarned);
		Assert.Contains ("Coins=\"200\"", Look.Show ());

		World.Restart ();
		string buttons = Look.Line (Look.Show (), "buttons:");
		Assert.DoesNotContain ("Facebook", buttons);
		Assert.Contains ("MainMenuManager.OnClickTwitterButton", buttons);
		Assert.Equal (200, SingletonManager.Instance.CoinsEarned);
		Look.NoExceptions ();
	}

	// Turntable cars smoke only while turning, the burnout truck rocks and spins its
	// wheels, props oscillate, shadows are off, the logo suits a 16:9 screen, the debug object
	// hides, the viewport camera crops to its markers while the main panel is up.
	[Fact]
	public void TheMenuDressingRuns ()
	{
		UnityEngine.Random.InitState (1);
		World.Fresh ();
		Transform balloon = Look.Obj ("Balloon").transform, searchLight = Look.Obj ("SearchLight").transform;
		BurnWheel truck = UnityEngine.Object.FindObjectOfType<BurnWheel> ();
		RandomRotation[] cars = UnityEngine.Object.FindObjectsOfType<RandomRotation> ();
		Quaternion[] carsAtStart = cars.Select (c => c.transform.rotation).ToArray ();
		Quaternion truckAtStart = truck.transform.rotation, wheelAtStart = truck.wheels [0].rotation, lightAtStart = searchLight.rotation;
		float balloonAtStart = balloon.position.y;
		World.Run ("wait 2");

		Assert.Equal (MainMenuScene.Cars, cars.Length);
		for (int i = 0; i < cars.Length; i++)
			Assert.Equal (Quaternion.Angle (carsAtStart [i], cars [i].transform.rotation) > 1f, cars [i].wheelSmokeLeft.enableEmission);
		Assert.True (Quaternion.Angle (truckAtStart, truck.transform.rotation) > 1f);
		Assert.True (Quaternion.Angle (wheelAtStart, truck.wheels [0].rotation) > 1f);
		Assert.True (Quaternion.Angle (lightAtStart, searchLight.rotation) > 1f);
		Assert.NotEqual (balloonAtStart, balloon.position.y);
		Assert.Equal (LightShadows.None, UnityEngine.Object.FindObjectOfType<Light> ().shadows);
		GUITextureResolution logo = UnityEngine.Object.FindObjectOfType<GUITextureResolution> ();
		Assert.Same (logo.iphoneTexture, logo.GetComponent<UITexture> ().mainTexture);
		Assert.False (Look.Obj ("DebugResetPrefs").activeSelf);
		Camera viewport = Look.Obj ("ViewportCamera").GetComponent<Camera> ();
		Assert.True (viewport.enabled);
		Assert.Equal (0.45f, viewport.rect.width, 3);
		World.Run ("click MainMenuManager.EnableOptions_Button");
		Assert.False (viewport.enabled);

		// A car that stops turning steers its front wheels back to straight and leaves them there.
		float[] stoppedAt = new float[cars.Length];
		int settled = 0;
		for (int f = 0; f < 30 / Host.FrameTime; f++)
		{
			Host.Step ();
			for (int i = 0; i < cars.Length; i++)
			{
				if (cars [i].wheelSmokeLeft.enableEmission)
					stoppedAt [i] = -1;
				else if (stoppedAt [i] < 0)
					stoppedAt [i] = Time.time;
				else if (stoppedAt [i] > 0 && Time.time > stoppedAt [i] + 1.5f && Time.time < stoppedAt [i] + 3.9f)
				{
					Assert.InRange (Mathf.DeltaAngle (0, cars [i].frontWheels [0].localRotation.eulerAngles.y), -1f, 0.1f);
					settled++;
				}
			}
		}
		Assert.True (settled > 0);
		Look.NoExceptions ();
	}
}

/// <summary>What the tests look at: the screen as show prints it, objects by name, the log.</summary>
static class Look
{
	public static string Show ()
	{
		return World.Run ("show");
	}

	/// <summary>The line of show's output that starts with key.</summary>
	public static string Line (string show, string key)
	{
		string line = show.Split ('\n').Select (l => l.TrimEnd ('\r')).FirstOrDefault (l => l.StartsWith (key));
		Assert.True (line != null, "show has no " + key);
		return line;
	}

	/// <summary>A scene object by name, active or not.</summary>
	public static GameObject Obj (string name)
	{
		return Host.SceneObjects.First (g => g.name == name);
	}

	public static int Count (string text, string part)
	{
		return text.Split (new[] { part }, StringSplitOptions.None).Length - 1;
	}

	public static bool CameraAt (int car)
	{
		return (Camera.main.transform.position - Obj ("CameraPosition" + car).transform.position).magnitude <= 0.1f;
	}

	/// <summary>From the menu through Play to the upgrade screen (the first run is over).</summary>
	public static void ToUpgrades ()
	{
		SingletonManager.Instance.IsFirstTimePlaying = 0;
		World.Run ("click MainMenuManager.LoadSelectLevelMenu", "wait 1.1");
		Assert.Equal ("CarUpgrades", Host.SceneName);
	}

	public static string Prefs ()
	{
		return File.ReadAllText (World.PrefsPath);
	}

	/// <summary>No script threw (the engine writes what a script throws to the log).</summary>
	public static void NoExceptions ()
	{
		string path = Path.ChangeExtension (World.PrefsPath, ".log");
		using (var reader = new StreamReader (new FileStream (path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			Assert.DoesNotContain ("Exception", reader.ReadToEnd ());
	}
}
