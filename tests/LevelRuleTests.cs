using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the level's jobs rest on. (The x2 coin value is in the pickups test, pause
/// stopping game time in the pause test, continues counted against numberOfcontinues with the coins
/// kept in the continue test.)</summary>
public class LevelRuleTests
{
	static SingletonManager S { get { return SingletonManager.Instance; } }
	static CarController Car { get { return S.carController; } }

	// Fuel: none is used before the run starts; then a unit a second while driving (timeSubFuelMoving)
	// and one every 2 s with the finger lifted (timeSubFuelIdle); the warnings start below 40 % of the
	// tank (thresholLowLevelFuel), not at it; an empty tank loses the run only once LevelController
	// listens for it, 3 s after its Start (the state is switched to playing earlier by hand here,
	// which the countdown never does; at 3 s the countdown's end sets it to starting, and a tap plays).
	[Fact]
	public void FuelDrainsByStateWarnsBelowItsThresholdAndLosesOnlyAfterTheStartDelay ()
	{
		Lv.Enter (0, 1, false, 1);
		World.Run ("wait 1");
		Assert.Equal (30, Car.CurrentFuel);
		S.levelController.SwitchState (LevelController.LevelState.playing);
		Car.CurrentFuel = 0;
		World.Run ("wait 0.5");
		Assert.Equal (LevelController.LevelState.playing, S.levelController.currentLevelState);
		Assert.True (Look.Obj ("LoseByFuelIcon").activeSelf);
		World.Run ("wait 0.6", "press 1000 360");
		Assert.Equal (LevelController.LevelState.loseGame, S.levelController.currentLevelState);

		Lv.Enter (0);
		Assert.Equal (29, Car.CurrentFuel);
		World.Run ("press 1000 360 3.05");
		Assert.Equal (26, Car.CurrentFuel);
		World.Run ("wait 3.5");
		Assert.Equal (25, Car.CurrentFuel);
		World.Run ("click GUIController.EnablePauseMenu_Button");
		Car.CurrentFuel = 12;
		World.Run ("wait 0.1");
		Assert.Equal ("fuel: 12 of 30", Lv.Line ("fuel:"));
		Car.CurrentFuel = 11.5f;
		World.Run ("wait 0.1");
		Assert.StartsWith ("fuel: 11.5 of 30, low: fuel icon pulsing, smoke, siren, a fuel pack ahead", Lv.Line ("fuel:"));
		Look.NoExceptions ();
	}

	// Stunts (the bike, the two-wheel branch): more than a second in the air gives (int)airTime * 100
	// points; the rotation summed in the air makes one backflip above 320 degrees (+150, "Backflip")
	// and two above 640 (+300, "Double Backflip"); landing level on both wheels at once shows the
	// perfect landing label and +50.
	[Fact]
	public void LandingsScoreAirTimeBackflipsAboveTheirThresholdsAndPerfectLandings ()
	{
		Lv.Enter (0);
		Assert.Equal (100 + 50, Land (0));
		World.Run ("wait 1");
		Assert.Contains ("PerfectLanding=\"Perfect Landing!\" PerfectLandingPoints=\"+50\"", Lv.Line ("labels:"));
		// The spin rates give about 301, 339, 680 and 636 degrees in the air (the last one, landing
		// nose up and still turning, ends on its back).
		foreach (var (spin, flips) in new[] { (3.6f, 0), (4f, 1), (8f, 2), (7.6f, 1) })
		{
			Assert.Equal (100 + 150 * flips, Land (spin));
			Assert.Equal (flips, Car.backflips);
			if (flips > 0)
			{
				World.Run ("wait 1.1");
				string labels = Lv.Line ("labels:");
				Assert.Contains (flips == 1 ? "Backflip=\"Backflip\" BackflipPoints=\"+150\"" : "Backflip=\"Double Backflip\" BackflipPoints=\"+300\"", labels);
			}
		}
		Look.NoExceptions ();
	}

	/// <summary>The bike dropped from 12 m above the start module, level, spinning nose up at spin
	/// rad/s; returns the points the landing gave once it is back on both wheels.</summary>
	static int Land (float spin)
	{
		World.Run ("wait 2");
		Car.transform.position = new Vector3 (7.5f, 12.75f, 0);
		Car.transform.rotation = Quaternion.Euler (0, 90, 0);
		Car.myRB.velocity = Vector3.zero;
		Car.myRB.angularVelocity = new Vector3 (0, 0, spin);
		int score = S.scoreController.Score;
		Lv.Step (5);
		Lv.StepUntil (() => Car.currentWheelsPlace == CarController.wheelsPlace.grounded, 4);
		return S.scoreController.Score - score;
	}

	// Damage: a hit costs the car's x speed clamped to -5..9, rounded and made positive, on the
	// collider it lands on; a hit on the top is fatal: the car explodes (its wheels fly off), the run
	// is lost and the lose-by-life icon shows.
	[Fact]
	public void EnemyHitsCostTheClampedSpeedAndATopHitKills ()
	{
		Lv.Enter (0);
		Assert.Equal (30 - 4, Hit ("Front", 4));
		Assert.Equal (26 - 9, Hit ("Back", 12));
		World.Run ("wait 1.1");
		Assert.Equal (17 - 5, Hit ("Front", -8));
		Assert.Equal (0, Hit ("Top", 1));
		Assert.Equal (LevelController.LevelState.loseGame, S.levelController.currentLevelState);
		Assert.True (Look.Obj ("LoseByLifeIcon").activeSelf);
		Assert.False (Look.Obj ("LoseByFuelIcon").activeSelf);
		Assert.True (Look.Obj ("Explosion").GetComponent<ParticleSystem> ().isPlaying);
		Assert.Null (Car.BRWheel.transform.parent);
		Assert.Contains ("Audio: explodeClip", Lv.Line ("sounds:"));
		Look.NoExceptions ();
	}

	/// <summary>An enemy put on the car's collider while the car moves at vx; returns the life left.</summary>
	static float Hit (string collider, float vx)
	{
		GameObject enemy = new GameObject ("Rock") { tag = "Enemy" };
		BoxCollider box = enemy.AddComponent<BoxCollider> ();
		box.isTrigger = true;
		box.size = new Vector3 (0.3f, 0.2f, 1);
		enemy.transform.position = Car.GetComponentsInChildren<CollisionDetection> ().First (c => c.name == collider).transform.position;
		Car.myRB.velocity = new Vector3 (vx, 0, 0);
		Host.Step ();
		Object.DestroyImmediate (enemy);
		return S.healthController.CurrentLifePoints;
	}

	// Achievements, each unlocked (and reported when signed in) only strictly above its threshold:
	// coins 800 and 1500, points 1000, 1500 and 2000. Three runs, each lost and ended: skipped, then
	// skipped, then by the offer's countdown running out.
	[Fact]
	public void AchievementsUnlockOnlyAboveTheirThresholds ()
	{
		Lv.Enter (0);
		S.GameCenterAuth = true;
		Assert.Empty (Run (800, 1000, true));
		Assert.Equal (new[] { "achievement_coins_1", "achievement_points_1" }, Run (1500, 1500, true));
		Assert.Equal (new[] { "achievement_coins_1", "achievement_points_1", "achievement_coins_2", "achievement_points_2", "achievement_points_3" }, Run (1501, 2001, false));
		Assert.True (S.Coins02Achieve && S.Points03Achieve);
		Look.NoExceptions ();
	}

	/// <summary>Lost with these coins and points, and ended; then (but for the first run) back in the
	/// level through the upgrade screen, as from the score screen.</summary>
	static List<string> Run (int coins, int points, bool skip)
	{
		if (Host.SceneName != "Level" || S.levelController.currentLevelState != LevelController.LevelState.playing)
			World.Run ("click GUIController.ReStart_Button", "wait 1.1", "click UpgradeManager.LoadSingleplayerLevel", "wait 4.2", "press 1000 360");
		Lv.Lose ();
		S.levelController.Coins = coins;
		S.scoreController.Score = points;
		World.Run ("wait 2.1");
		World.Run (skip ? "click ContinueLevelController.SkipContinueLevel_Button" : "wait 5.3");
		Assert.Equal ("panels: Score Background TopBar", Lv.Line ("panels:"));
		return LabCave.Bridge.UnlockedAchievements;
	}

	// PatternSystem: every 5th module recycled (numOfReorderBetweenSpecialModule) is the special one;
	// every 6th (numOfModulesToNextLevel) raises the level, 1 to 2 to 3 and no further, and restarts
	// the count for the special one. Level 1 draws only level 1 and 2 modules. In the special module
	// the next-level label shows while the car is in its trigger, the camera takes the special area's
	// position and the special level trigger switches the loft layer off.
	[Fact]
	public void SpecialModulesComeEveryFifthAndTheLevelRisesEverySixthRecycle ()
	{
		Lv.Enter (1);
		PatternSystem ps = Object.FindObjectOfType<PatternSystem> ();
		var placed = new List<Module> ();
		var levels = new List<Module.ModuleLevel> ();
		for (int i = 0; i < 18; i++)
		{
			Transform first = ps.poolUsedModules [0];
			Car.transform.position = new Vector3 (first.position.x + 141, ps.poolUsedModules [2].position.y + 1, 0);
			Host.Step ();
			placed.Add (ps.poolUsedModules.Last ().GetComponent<Module> ());
			levels.Add (ps.currentLevelModules);
		}
		int[] special = Enumerable.Range (0, 18).Where (i => placed [i].typeOfModule == Module.TypeOfModules.Special).Select (i => i + 1).ToArray ();
		Assert.Equal (new[] { 5, 11, 17 }, special);
		Assert.Equal (Module.ModuleLevel.Level1, levels [4]);
		Assert.Equal (Module.ModuleLevel.Level2, levels [5]);
		Assert.Equal (Module.ModuleLevel.Level2, levels [10]);
		Assert.Equal (Module.ModuleLevel.Level3, levels [11]);
		Assert.Equal (Module.ModuleLevel.Level3, levels [17]);
		Assert.DoesNotContain (placed.Take (6), m => m.moduleLevel == Module.ModuleLevel.Level3);

		Transform specialModule = placed [16].transform;
		Car.transform.position = specialModule.position + new Vector3 (10, 1, 0);
		Lv.Step (3);
		Assert.Contains ("NextLevel=\"Next Level!\"", Lv.Line ("labels:"));
		Assert.True (Camera.main.GetComponent<CamMovement> ().SpecialArea);
		Car.transform.position = specialModule.position + new Vector3 (30, 1, 0);
		Lv.Step (3);
		Assert.DoesNotContain ("NextLevel", Lv.Line ("labels:"));
		Assert.False (specialModule.GetComponentInChildren<MegaLoftLayerSimple> ().enabled);
		Look.NoExceptions ();
	}
}
