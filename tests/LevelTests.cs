using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level's jobs, played through the host's input and clock.</summary>
public class LevelTests
{
	static SingletonManager S { get { return SingletonManager.Instance; } }
	static CarController Car { get { return S.carController; } }

	// Play (the first time) fades into the level; the selected car is spawned with its upgrades;
	// the countdown follows the fade, and after it a tap starts the run.
	[Fact]
	public void PlayFromTheMenuSpawnsTheSelectedCarWithItsUpgradesAndATapStartsTheRun ()
	{
		World.Fresh ();
		S.Car01Fuel = 2;
		World.Run ("wait 1", "click MainMenuManager.NextCar", "wait 1", "click MainMenuManager.LoadSelectLevelMenu", "wait 1.1");
		Assert.Equal ("Level", Host.SceneName);
		Assert.Equal ("car", Car.name);
		Assert.Equal (CarController.vehicleType.fourWheels, Car.vehicleTypeDrive);
		Assert.Equal (30 + S.upgradeController.upgrades [2].maxFuel, Car.maxFuel);
		Assert.Equal (Car.maxFuel, Car.CurrentFuel);
		Assert.Equal (LevelController.LevelState.countDown, S.levelController.currentLevelState);
		Assert.DoesNotContain ("EnablePauseMenu", Lv.Line ("buttons:"));
		World.Run ("wait 1.1");
		Assert.True (S.levelController.countDownPSystem.isPlaying);
		Assert.Contains ("Audio: go", Lv.Line ("sounds:"));
		Assert.Contains ("GUIController.EnablePauseMenu_Button", Lv.Line ("buttons:"));
		World.Run ("press 1000 360", "wait 1.9");
		Assert.Equal (LevelController.LevelState.starting, S.levelController.currentLevelState);
		World.Run ("press 1000 360");
		Assert.Equal ("state: playing", Lv.Line ("state:"));
		Look.NoExceptions ();
	}

	// The right half drives, release coasts, the left half brakes then reverses; in the air the
	// halves turn the car; the camera follows, the tutorial hides, the pedals fade after many presses.
	[Fact]
	public void TheScreenHalvesDriveBrakeReverseAndTurnTheCarInTheAir ()
	{
		Lv.Enter (0, 1, false);
		Assert.True (Look.Obj ("Tutorial").activeSelf);
		World.Run ("press 1000 360 3");
		Assert.False (Look.Obj ("Tutorial").activeSelf);
		Assert.Equal (CarController.currentCarState.outOfControl, Car.carState);
		float x = Car.transform.position.x, v = Car.myRB.velocity.x;
		Assert.True (x > 15 && v > 10, "x " + x + ", v " + v);
		Assert.InRange (Camera.main.transform.position.x - x, 0, 6);
		World.Run ("wait 1");
		Assert.InRange (Car.myRB.velocity.x, v - 3, v - 0.01f);
		Lv.Drive (() => Car.currentWheelsPlace == CarController.wheelsPlace.flying, 5);
		World.Run ("press 1000 360 0.2");
		float spin = Car.myRB.angularVelocity.z;
		Assert.True (spin > 0.5f, "nose up " + spin);
		World.Run ("press 200 360 0.2");
		Assert.True (Car.myRB.angularVelocity.z < spin - 0.5f, "nose down " + Car.myRB.angularVelocity.z);
		Lv.StepUntil (() => Car.currentWheelsPlace == CarController.wheelsPlace.grounded, 4);
		World.Run ("press 200 360 1.5");
		Assert.InRange (Car.myRB.velocity.x, -0.5f, v - 8);
		World.Run ("press 200 360 3");
		Assert.Equal (CarController.currentCarState.outOfControl, Car.carState);
		Assert.True (Car.myRB.velocity.x < -1, "reversing " + Car.myRB.velocity.x);
		for (int i = 0; i < 8; i++)
			World.Run ("press 1000 360");
		Assert.False (Look.Obj ("AccPedal").activeSelf);
		Assert.True (Look.Obj ("BrakePedal").activeSelf);
		Look.NoExceptions ();
	}

	// The distance gives a point every 5 m (the ScoreController's coefficient); the HUD shows
	// points and coins, and the fuel bar its share of the tank in a red-to-green colour.
	[Fact]
	public void DrivingScoresTheDistanceAndTheHudShowsPointsCoinsAndFuel ()
	{
		Lv.Enter (1);
		World.Run ("press 1000 360 4");
		float x = Car.transform.position.x;
		Assert.Equal ((int)Math.Floor ((x - 5) / 5) + 1, S.scoreController.Score);
		Assert.Equal (5, S.levelController.Coins);
		string labels = Lv.Line ("labels:");
		Assert.Contains ("HudPoints=\"" + S.scoreController.Score + "\"", labels);
		Assert.Contains ("HudCoins=\"5\"", labels);
		UIProgressBar bar = Look.Obj ("FuelBar").GetComponent<UIProgressBar> ();
		Assert.True (Car.CurrentFuel < Car.maxFuel);
		Assert.Equal (Car.CurrentFuel / Car.maxFuel, bar.value, 4);
		Assert.Equal (Color.Lerp (Color.red, Color.green, bar.value), bar.foregroundWidget.color);
		Look.NoExceptions ();
	}

	// Driving on, the tank runs low: the icon pulses, smoke and siren start and a fuel pack is
	// put ahead; driving through it fills the tank and stops the warnings.
	[Fact]
	public void LowFuelWarnsAndPlacesAFuelPackThatRefillsTheTank ()
	{
		Lv.Enter (0);
		Lv.Drive (() => Car.CurrentFuel < 12, 25);
		Lv.Step (2);
		Assert.Contains ("low: fuel icon pulsing, smoke, siren, a fuel pack ahead", Lv.Line ("fuel:"));
		Assert.True (Look.Obj ("BlueLight").GetComponent<LensFlare> ().enabled);
		Assert.Contains (" Siren", Lv.Line ("sounds:"));
		int highFuelHandlers = Car.onHighFuel.GetInvocationList ().Length;
		Lv.Drive (() => Car.CurrentFuel == Car.maxFuel, 20);
		Lv.Step (2);
		Assert.Equal ("fuel: " + Car.maxFuel + " of " + Car.maxFuel, Lv.Line ("fuel:"));
		Assert.DoesNotContain (" Siren", Lv.Line ("sounds:"));
		// Low again: the warnings come back, and the handlers waiting for high fuel do not pile up.
		Car.CurrentFuel = 5;
		Lv.Step (2);
		Assert.Contains ("low: fuel icon pulsing, smoke, siren", Lv.Line ("fuel:"));
		Assert.Equal (highFuelHandlers, Car.onHighFuel.GetInvocationList ().Length);
		Look.NoExceptions ();
	}

	// Coins count their value times the x2 multiplier, each floats its value up and rings a
	// little higher in a quick row; a nitro pushes the car past its top speed for a while.
	[Fact]
	public void CoinsCountTwiceWithX2AndANitroBoostsTheCar ()
	{
		Lv.Enter (0);
		S.X2Multiplier = 2;
		Lv.Drive (() => S.levelController.Coins == 10, 6);
		Assert.All (UnityEngine.Object.FindObjectsOfType<CoinValueText> (), t => Assert.Equal ("+2", t.GetComponent<TextMesh> ().text));
		Assert.NotEmpty (UnityEngine.Object.FindObjectsOfType<CoinValueText> ());
		float[] pitches = Host.SceneObjects.Where (g => g.name == "Audio: pickup").Select (g => g.GetComponent<AudioSource> ().pitch).ToArray ();
		Assert.True (pitches.Length >= 3 && pitches.Max () > pitches.Min () + 0.15f, string.Join (" ", pitches));
		Lv.Drive (() => Car.HasNitro, 25);
		Assert.Contains ("nitro", Lv.Line ("car:"));
		Assert.Contains ("Audio: nitroEffect", Lv.Line ("sounds:"));
		Assert.True (Look.Obj ("NitroSmoke").GetComponent<ParticleSystem> ().enableEmission);
		World.Run ("wait 0.5");
		Assert.True (Car.myRB.velocity.magnitude > 90 / 3.6f, "coasting at " + Car.myRB.velocity.magnitude);
		World.Run ("wait 1.6");
		Assert.False (Car.HasNitro);
		Look.NoExceptions ();
	}

	// Off the start module's lower end, more than a second in the air: air-time points and label
	// (the truck, the four-wheel branch).
	[Fact]
	public void ALongJumpGivesAirTimePointsAndTheirLabel ()
	{
		Lv.Enter (1);
		Lv.Drive (() => Car.currentWheelsPlace == CarController.wheelsPlace.flying && Car.transform.position.x > 60, 8);
		int score = S.scoreController.Score;
		Lv.StepUntil (() => Car.currentWheelsPlace != CarController.wheelsPlace.flying, 3);
		Assert.True (S.scoreController.Score >= score + 100, score + " -> " + S.scoreController.Score);
		Assert.Contains ("AirTime=\"Air Time!\" AirTimePoints=\"+100\"", Lv.Line ("labels:"));
		World.Run ("wait 1.6");
		Assert.DoesNotContain ("AirTime", Lv.Line ("labels:"));
		Look.NoExceptions ();
	}

	// An enemy costs life by speed, with hit particles, a sound and the rider's ragdoll; a crate
	// is knocked away.
	[Fact]
	public void HittingAnEnemyCostsLifeAndThrowsTheRiderAndCratesAreKnockedAway ()
	{
		Lv.Enter (0);
		Lv.Drive (() => S.healthController.CurrentLifePoints < 30, 25);
		Assert.Equal (30 - 9, S.healthController.CurrentLifePoints);
		Assert.Contains ("Audio: hitClip", Lv.Line ("sounds:"));
		Assert.Contains (Car.GetComponentsInChildren<CollisionDetection> (), c => c.hitParticleSystem.gameObject.activeSelf);
		Assert.True (Car.ragdollIsOn);
		Assert.False (Car.Pilot.activeSelf);
		Assert.Contains (Host.SceneObjects, g => g.name == "Ragdoll(Clone)");
		Assert.Contains (UnityEngine.Object.FindObjectsOfType<DestructibleItem> (), d => d.transform.localPosition.x > 12);
		Look.NoExceptions ();
	}

	// The track goes on: passed modules are recycled ahead, each joined to the end of the one
	// before, and the barricade follows the oldest one.
	[Fact]
	public void PassedModulesAreRecycledAheadEndToEnd ()
	{
		Lv.Enter (1);
		PatternSystem ps = UnityEngine.Object.FindObjectOfType<PatternSystem> ();
		Transform first = ps.poolUsedModules [0];
		World.Run ("press 1000 360 14");
		Assert.NotSame (first, ps.poolUsedModules [0]);
		Assert.True (!ps.poolUsedModules.Contains (first) || first.position.x > Car.transform.position.x);
		for (int i = 1; i < ps.poolUsedModules.Count; i++)
			Assert.Equal (ps.poolUsedModules [i - 1].position + ps.poolUsedModules [i - 1].GetComponent<Module> ().FinalKnotPos, ps.poolUsedModules [i].position);
		Assert.True (ps.poolUsedModules.Last ().position.x + 60 > Car.transform.position.x + 90);
		Assert.Equal (ps.poolUsedModules [0].GetComponent<Module> ().barricadePos.position, ps.barricade.position);
		Look.NoExceptions ();
	}

	// Pause stops the game's time (the car, the fuel, the clock) until resume; the pause menu
	// switches the sound, restarts the level, or goes home.
	[Fact]
	public void PauseStopsGameTimeUntilResumeAndOffersSoundRestartAndHome ()
	{
		Lv.Enter (0);
		World.Run ("press 1000 360 1", "click GUIController.EnablePauseMenu_Button");
		Assert.Equal ("panels: Pause Background", Lv.Line ("panels:"));
		Assert.Equal (0, Time.timeScale);
		float x = Car.transform.position.x, clock = Time.timeSinceLevelLoad, fuel = Car.CurrentFuel;
		World.Run ("wait 5", "press 1000 360 2");
		Assert.Equal (x, Car.transform.position.x);
		Assert.Equal (clock, Time.timeSinceLevelLoad);
		Assert.Equal (fuel, Car.CurrentFuel);
		World.Run ("click GUIController.SwitchSound");
		Assert.True (Look.Obj ("SoundOff").activeSelf);
		Assert.Equal (0, S.IsSoundEnabled);
		World.Run ("click GUIController.EnableInGameGUI_Button", "wait 1");
		Assert.Equal ("panels: InGame", Lv.Line ("panels:"));
		Assert.True (Car.transform.position.x > x + 1);
		LevelController level = S.levelController;
		World.Run ("click GUIController.EnablePauseMenu_Button", "click GUIController.ReStart_Button", "wait 1.1");
		Assert.False (level);
		Assert.Equal ("Level", Host.SceneName);
		Assert.Equal (0, S.levelController.Coins);
		World.Run ("wait 1", "click GUIController.EnablePauseMenu_Button", "click GUIController.GoHome_Button", "wait 1.1");
		Assert.Equal ("MainMenu", Host.SceneName);
		Assert.DoesNotContain ("state:", World.Run ("show"));
		Look.NoExceptions ();
	}

	// Lost with a continue left: the offer counts down; the video restarts the level from the
	// checkpoint with the coins kept; lost again with none left, the score screen banks the coins.
	[Fact]
	public void AContinueByVideoRestartsFromTheCheckpointKeepingCoinsOnce ()
	{
		Lv.Enter (0);
		World.Run ("press 1000 360 4");
		Assert.Equal (5, S.levelController.Coins);
		int score = S.scoreController.Score;
		Lv.Lose ();
		World.Run ("wait 2.1");
		Assert.Equal ("panels: Continue", Lv.Line ("panels:"));
		Assert.Contains ("Audio: continue", Lv.Line ("sounds:"));
		float left = Look.Obj ("ContinueCountdown").GetComponent<UIProgressBar> ().value;
		World.Run ("wait 1");
		Assert.InRange (Look.Obj ("ContinueCountdown").GetComponent<UIProgressBar> ().value, left - 0.25f, left - 0.15f);
		string said = World.Run ("click ContinueLevelController.ContinueLevelWithAD_Button", "wait 1.1");
		Assert.Contains ("[phone] rewarded video (check-point) played to the end", said);
		Assert.Equal ("state: countDown", Lv.Line ("state:"));
		Assert.Equal (5, S.levelController.Coins);
		Assert.Equal (score, S.scoreController.Score);
		Assert.Equal (1, S.checkPointController.ContinuesDone);
		Assert.InRange (Car.transform.position.x, 4.9f, 5.1f);
		World.Run ("wait 3.1", "press 1000 360");
		Lv.Lose ();
		World.Run ("wait 2.1");
		Assert.Equal ("panels: Score Background TopBar", Lv.Line ("panels:"));
		Assert.Equal (5, S.CoinsEarned);
		Assert.Contains ("ScoreCoins=\"5\"", Lv.Line ("labels:"));
		Look.NoExceptions ();
	}

	// Skipping the offer shows the score screen at once: coins and best score banked and saved,
	// the new best reported when signed in, an interstitial every third game; the score can be
	// shared, and the coin shop opened from there.
	[Fact]
	public void SkippingTheOfferBanksTheRunOnTheScoreScreen ()
	{
		Lv.Enter (0);
		S.GameCenterAuth = true;
		S.GamesPlayed = AppEventHandler.GamesBetweenAds;   // this is the third game since the last ad
		World.Run ("press 1000 360 4");
		int score = S.scoreController.Score;
		Lv.Lose ();
		World.Run ("wait 2.1");
		string said = World.Run ("click ContinueLevelController.SkipContinueLevel_Button");
		Assert.Equal ("panels: Score Background TopBar", Lv.Line ("panels:"));
		Assert.Contains ("ScoreCoins=\"5\" ScorePoints=\"" + score + "\" BestScore=\"" + score + "\" TopBarCoins=\"5\"", Lv.Line ("labels:"));
		Assert.Contains ("[phone] score " + score + " reported to leaderboard_best_score", said);
		Assert.Contains ("[phone] interstitial ad (score-menu)", said);
		Assert.Contains ("i\tCoinsEarned\t5\n", Look.Prefs ());
		Assert.Contains ("i\tPointsEarned\t" + score + "\n", Look.Prefs ());
		Assert.Contains ("[phone] share (Share your score): Check out my score! Try to beat my " + score + " points", World.Run ("click GUIController.OnClickScoreShare"));
		World.Run ("click GUIController.EnableShop_Button");
		Assert.Equal ("panels: Shop Background TopBar", Lv.Line ("panels:"));
		Assert.Contains ("[phone] store: buy com.om.downhill.super.bike.racing.stackofcoins\n[phone] store: purchase not completed", World.Run ("click CoinPurchasesManager.BuyFirstPackCoins"));
		World.Run ("click GUIController.EnableScoreMenu_Button");
		Assert.Equal ("panels: Score Background TopBar", Lv.Line ("panels:"));
		Assert.Equal (5, S.CoinsEarned);
		Look.NoExceptions ();
	}

	// The back scroller slides while the car drives, the back vehicle follows its road and
	// then the highway, the rider's animator is told to accelerate, the debug overlay hides itself and
	// the light casts no shadows.
	[Fact]
	public void TheLevelsDressingRuns ()
	{
		Lv.Enter (0);
		Transform hills = Look.Obj ("Mountains").transform, back = Look.Obj ("BackVehicle").transform;
		Lv.Drive (() => Car.anim.GetBool ("Accelerate") && Time.timeSinceLevelLoad > 6, 4);
		Assert.False (Car.anim.GetBool ("Accelerate"));
		Assert.True (hills.position.x < -5);
		Assert.True (back.position.x > -90.5f);
		Assert.Same (back.GetComponent<BackVehicleController> ().shape, back.GetComponent<MegaPathFollow> ().target);
		Assert.False (Look.Obj ("DebugModuleInfo").activeSelf);
		Assert.Equal (LightShadows.None, Look.Obj ("Directional Light").GetComponent<Light> ().shadows);
		// Switched on (as in the editor), the overlay reads the modules and the car without failing.
		Look.Obj ("DebugModuleInfo").SetActive (true);
		Lv.Step (2);
		Look.NoExceptions ();
	}
}

/// <summary>The level as the player reaches it, and what the tests look at.</summary>
static class Lv
{
	/// <summary>A fresh world with the menu up; then the level as the menu's Play loads it (the car,
	/// level 1) with the track's random numbers fixed; after the fade and countdown (wait), a tap.</summary>
	public static void Enter (int car, int seed = 1, bool tap = true, float wait = 3.1f)
	{
		World.Fresh ();
		SingletonManager.Instance.indexSelectedCar = car;
		SingletonManager.Instance.indexSelectedLevel = 1;
		Application.LoadLevel (1);
		Host.Step ();
		UnityEngine.Random.InitState (seed);
		World.Run ("wait " + wait);
		if (tap)
			World.Run ("press 1000 360");
	}

	/// <summary>Drives as a player does until done (at most for seconds): the finger on the right half
	/// while the car is on the ground, lifted while it flies (so that it does not turn).</summary>
	public static void Drive (Func<bool> done, float seconds)
	{
		CarController car = SingletonManager.Instance.carController;
		bool reached = done ();
		for (int i = 0; i < seconds / Host.FrameTime && !reached; i++)
		{
			Host.SetMouse (new Vector3 (1000, 360, 0), car.currentWheelsPlace != CarController.wheelsPlace.flying);
			Host.Step ();
			reached = done ();
		}
		Host.SetMouse (new Vector3 (1000, 360, 0), false);
		Host.Step ();
		Assert.True (reached, "not within " + seconds + " s");
	}

	public static void StepUntil (Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds / Host.FrameTime && !done (); i++)
			Host.Step ();
		Assert.True (done (), "not within " + seconds + " s");
	}

	public static void Step (int frames)
	{
		for (int i = 0; i < frames; i++)
			Host.Step ();
	}

	/// <summary>The run is lost (an empty tank, after the start's fuel delay).</summary>
	public static void Lose ()
	{
		SingletonManager.Instance.carController.CurrentFuel = 0;
		Host.Step ();
		Assert.Equal (LevelController.LevelState.loseGame, SingletonManager.Instance.levelController.currentLevelState);
	}

	/// <summary>The line of show's output that starts with key.</summary>
	public static string Line (string key)
	{
		return Look.Line (Look.Show (), key);
	}
}
