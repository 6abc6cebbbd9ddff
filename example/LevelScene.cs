using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The endless level (scene 1) as the Unity scene would hold it: the camera, the fader, the input,
/// the NGUI screens, the level controller with its car prefabs, and the pattern system with its pool
/// of road modules. EVERY NUMBER HERE IS A PLACEHOLDER chosen for this stand-in scene (metres,
/// seconds, masses), not a value of the original project. The track runs along +x at z 0 and only
/// goes down: each module's road collider is a flat box whose top is the module's height, and the
/// last knot of its line (its end) is where the next module starts, lower for a jump.
/// </summary>
public static class LevelScene
{
	static GameObject coinText;
	static AudioClip pickSound;

	public static void Build ()
	{
		Commands.ShowLevel = Show;
		SceneKit.PressAreas.RemoveAll (a => !a.Value);

		// Main camera: follows the car; its child trigger (tagged like it) finds the special areas.
		GameObject cam = SceneKit.Obj ("Main Camera", null, 2, 2, -12);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		CamMovement cm = cam.AddComponent<CamMovement> ();
		cm.idlePos = new Vector3 (2, 2, -12);
		cm.accePos = new Vector3 (5, 2.5f, -14);
		cm.reversePos = new Vector3 (-3, 2, -12);
		cm.lerpDuration = 1;
		cm.lookAtCar = true;
		cm.specialAreaActivator = Box ("SpecialAreaActivator", cam.transform, 0, 0, 0, new Vector3 (1, 1, 1), true).transform;
		cm.specialAreaActivator.tag = "MainCamera";
		cm.specialAreaActivator.gameObject.SetActive (false);
		cm.cameraFocusParent = SceneKit.Obj ("CameraFocusParent", cam.transform).transform;
		cm.cameraFocus = SceneKit.Obj ("CameraFocus", cm.cameraFocusParent).transform;
		cm.idleCamFocTr = SceneKit.Obj ("IdleFocus", cam.transform).transform;
		cm.acceCamFocTr = SceneKit.Obj ("AccelerateFocus", cam.transform, 3, 0, 0).transform;
		cm.reverseCamFocTr = SceneKit.Obj ("ReverseFocus", cam.transform, -3, 0, 0).transform;
		SceneKit.Obj ("Directional Light").AddComponent<Light> ().gameObject.AddComponent<ShadowsDeactivatorByDevice> ();

		MainMenuScene.ScreenFade (0.5f);
		// Its Start must run before GUIController's, which reads SingletonManager.inputController.
		SceneKit.Add<InputController> ("InputController");
		BuildGUI ();
		SceneKit.Add<PitchCoinController> ("PitchCoinController");
		coinText = Host.Prefab ("CoinValueText", g => {
			g.AddComponent<TextMesh> ();
			CoinValueText t = g.AddComponent<CoinValueText> ();
			t.totalTime = 1;
			t.speed = 0.05f;
		});
		pickSound = SceneKit.Clip ("pickup", 0.5f);

		// The level: car prefabs (0 and 2 are bikes, 1 and 3 trucks), start point, countdown.
		LevelController level = SceneKit.Add<LevelController> ("LevelController");
		GameObject ragdoll = Host.Prefab ("Ragdoll", g => {
			GameObject body = SceneKit.Obj ("Spine", g.transform, 0, 0.8f, 0);
			body.AddComponent<Rigidbody> ().mass = 50;
			body.AddComponent<BoxCollider> ().size = new Vector3 (0.5f, 1, 0.5f);
			RigidodyGlobalConstrains keep = body.AddComponent<RigidodyGlobalConstrains> ();
			keep.rotationX = keep.rotationY = true;
		});
		level.cars = new[] {
			Car ("Bike01", true, 24, 12, 40, 6, 90, ragdoll), Car ("Truck01", false, 5, 2.5f, 10, 3, 80, ragdoll),
			Car ("Bike02", true, 28, 14, 44, 7, 100, ragdoll), Car ("Truck02", false, 6, 3, 12, 4, 90, ragdoll)
		};
		level.startTransform = SceneKit.Obj ("StartPoint", null, 5, 1, 0).transform;
		level.levelNumber = 1;
		level.timeToShowScoreIfLose = 2;
		level.goSound = SceneKit.Clip ("go", 1);
		level.countDownPSystem = Particles ("CountDown", level.transform, 3, true);
		level.countDownPSystem.loop = false;
		level.checkPointController = Host.Prefab ("CheckPointController", g => g.AddComponent<CheckPointController> ().numberOfcontinues = 1).GetComponent<CheckPointController> ();
		level.scoreController = Host.Prefab ("ScoreController", g => {
			ScoreController s = g.AddComponent<ScoreController> ();
			s.gainPointsCoefficient = 5;
			s.airTimePoints = 100;
		}).GetComponent<ScoreController> ();

		// The pool of modules (made before the pattern system, so each Module wakes and hides first).
		Pool pool = SceneKit.Add<Pool> ("Pool");
		pool.startingModule = Road (pool.transform, "Start", Module.TypeOfModules.Start, 0, 60, 10, 0, false);
		// Per level (rows) and module (columns): the drop at the end, the enemies on it.
		float[,] drops = { { 0, 1, 0, 2, 0 }, { 0, 3, 8, 0, 2 }, { 10, 4, 0, 12, 6 } };
		int[,] enemies = { { 0, 0, 0, 1, 0 }, { 1, 0, 1, 0, 1 }, { 1, 2, 1, 2, 1 } };
		for (int lv = 0; lv < 3; lv++)
			for (int i = 0; i < 5; i++)
				Road (pool.transform, "Level" + (lv + 1) + "-" + i, Module.TypeOfModules.Standar, lv, 60, drops [lv, i], enemies [lv, i], i % 2 == 0);
		Road (pool.transform, "Special", Module.TypeOfModules.Special, 0, 60, 12, 0, false);

		PatternSystem ps = SceneKit.Add<PatternSystem> ("PatternSystem");
		ps.initPatternPoint = SceneKit.Obj ("InitPatternPoint", ps.transform).transform;
		ps.barricade = Box ("Barricade", ps.transform, 0, 0, 0, new Vector3 (1, 20, 10), false).transform;
		ps.barricade.GetComponent<BoxCollider> ().center = new Vector3 (-0.5f, 10, 0);
		ps.numOfReorderBetweenSpecialModule = 5;
		ps.percentToPlaceNitro = 30;
		ps.numOfModulesToNextLevel = 6;
		GameObject back = SceneKit.Obj ("BackVehicle", null, -120, -2, 40);
		BackVehicleController bv = back.AddComponent<BackVehicleController> ();
		MegaPathFollow follow = back.GetComponent<MegaPathFollow> ();
		follow.target = Line ("BackRoad", null, new Vector3 (-120, -2, 40), new Vector3 (-80, -2, 40));
		follow.speed = 8;
		bv.shape = Line ("BackHighway", null, new Vector3 (-90, -2, 40), new Vector3 (4000, -600, 40));
		ps.backVehicle = back;
		SceneKit.Obj ("Mountains", null, 0, 20, 200).AddComponent<BackScroller> ();
		SceneKit.Add<DebugModuleInfo> ("DebugModuleInfo");
	}

	/// <summary>NGUI: the screens of GUIController, the continue offer and the in-level coin shop. The
	/// UI root is moved far above the track at the end, so the buttons' colliders stay out of its way.</summary>
	static void BuildGUI ()
	{
		GUIController gui = SceneKit.Add<GUIController> ("GUIController");
		Transform ui = gui.transform;
		gui.showTutorial = true;
		gui.percentTweenFuelIcon = 0.4f;
		gui.continueGameCDTime = 5;

		Transform hud = (gui.inGameRoot = SceneKit.Panel ("InGame", ui)).transform;
		gui.fuelProgressBar = SceneKit.Add<UIProgressBar> ("FuelBar", hud);
		gui.fuelProgressBar.foregroundWidget = SceneKit.Sprite ("FuelBarFill", gui.fuelProgressBar.transform);
		gui.fuelIcon = SceneKit.Sprite ("FuelIcon", hud);
		TweenScale pulse = gui.fuelIcon.gameObject.AddComponent<TweenScale> ();
		pulse.to = Vector3.one * 1.4f;
		pulse.style = UITweener.Style.PingPong;
		pulse.duration = 0.5f;
		pulse.enabled = false;
		gui.ingameCoinsLabel = SceneKit.Label ("HudCoins", hud, "0");
		gui.ingamePointsLabel = SceneKit.Label ("HudPoints", hud, "0");
		gui.pauseButton = SceneKit.Button ("GUIController.EnablePauseMenu_Button", hud);
		SceneKit.Sprite ("PauseIcon", gui.pauseButton.transform);
		gui.loseLifeIcon = Hidden (SceneKit.Sprite ("LoseByLifeIcon", hud));
		gui.loseFuelIcon = Hidden (SceneKit.Sprite ("LoseByFuelIcon", hud));
		gui.tutorialSprites = SceneKit.Obj ("Tutorial", hud);
		SceneKit.Sprite ("TutorialBrake", gui.tutorialSprites.transform);
		SceneKit.Sprite ("TutorialAccelerate", gui.tutorialSprites.transform);
		// The pedals: the host's press on a screen half also presses the pedal drawn there.
		FadeButton brake = SceneKit.Button<FadeButton> ("BrakePedal", hud), acc = SceneKit.Button<FadeButton> ("AccPedal", hud);
		gui.brakePedal = brake.GetComponent<UISprite> ();
		gui.accPedal = acc.GetComponent<UISprite> ();
		SceneKit.PressAreas.Add (new KeyValuePair<Rect, GameObject> (new Rect (0, 0, Screen.width / 2f, Screen.height), brake.gameObject));
		SceneKit.PressAreas.Add (new KeyValuePair<Rect, GameObject> (new Rect (Screen.width / 2f, 0, Screen.width / 2f, Screen.height), acc.gameObject));
		gui.airTimeLabel = Stunt ("AirTime", hud, "Air Time!", gui.DisabelAirtTimeLabels);
		gui.airTimePointsLabel = SceneKit.Label ("AirTimePoints", gui.airTimeLabel.transform);
		gui.backflipLabel = Stunt ("Backflip", hud, "Backflip", gui.DisableBackFlipLabels);
		gui.backflipPointsLabel = SceneKit.Label ("BackflipPoints", gui.backflipLabel.transform);
		gui.perfectLandingLabel = Stunt ("PerfectLanding", hud, "Perfect Landing!", gui.DisablePerfectLandingLabels);
		gui.perfectLandingPointsLabel = SceneKit.Label ("PerfectLandingPoints", gui.perfectLandingLabel.transform);
		gui.nextLevelLabel = Stunt ("NextLevel", hud, "Next Level!", null);
		gui.nextLevelLabel.gameObject.AddComponent<TweenColor> ().enabled = false;

		Transform pause = (gui.pauseMenuRoot = SceneKit.Panel ("Pause", ui)).transform;
		SceneKit.Button ("GUIController.EnableInGameGUI_Button", pause);
		SceneKit.Button ("GUIController.ReStart_Button", pause);
		SceneKit.Button ("GUIController.GoHome_Button", pause);
		Transform sound = SceneKit.Button ("GUIController.SwitchSound", pause).transform;
		gui.soundOn = SceneKit.Sprite ("SoundOn", sound).gameObject;
		gui.soundOff = SceneKit.Sprite ("SoundOff", sound).gameObject;

		Transform score = (gui.scoreMenuRoot = SceneKit.Panel ("Score", ui)).transform;
		gui.coinsPickedLabel = SceneKit.Label ("ScoreCoins", score);
		gui.pointsLabel = SceneKit.Label ("ScorePoints", score);
		gui.bestPointsLabel = SceneKit.Label ("BestScore", score);
		foreach (string b in new[] { "ReStart_Button", "GoHome_Button", "OnClickScoreShare", "ShowMoreGames", "SelectLevel_Button" })
			SceneKit.Button ("GUIController." + b, score);
		gui.scoreCarCamera = SceneKit.Obj ("ScoreCarCamera", score).AddComponent<Camera> ();
		gui.scoreCarPosition = SceneKit.Obj ("ScoreCarPosition", score).transform;
		gui.scoreCars = new GameObject[4];
		for (int i = 0; i < 4; i++)
			gui.scoreCars [i] = Host.Prefab ("ScoreCar" + i, g => g.AddComponent<MeshRenderer> ());

		Transform cont = (gui.continueGameRoot = SceneKit.Panel ("Continue", ui)).transform;
		gui.continueGameLabel = SceneKit.Label ("ContinueLabel", cont, "Continue?");
		gui.continueGameProgressBar = SceneKit.Add<UIProgressBar> ("ContinueCountdown", cont);
		gui.continueGameSound = SceneKit.Clip ("continue", 1);
		SceneKit.Button ("ContinueLevelController.ContinueLevelWithAD_Button", cont);
		SceneKit.Button ("ContinueLevelController.SkipContinueLevel_Button", cont);
		SceneKit.Add<ContinueLevelController> ("ContinueLevelController", ui);

		Transform shop = (gui.shopMenuRoot = SceneKit.Panel ("Shop", ui)).transform;
		CoinPurchasesManager coins = MainMenuScene.CoinShop (shop, gui.gameObject);
		Transform x2 = SceneKit.Button ("CoinPurchasesManager.BuyX2Coins", shop).transform;
		coins.X2 = new ItemPurchase { price = 1.99f, numItems = 2, priceLabel = SceneKit.Label ("X2Price", x2), numItemsLabel = SceneKit.Label ("X2Coins", x2) };
		SceneKit.Button ("CoinPurchasesManager.PurchaseFreeCoins", shop);
		SceneKit.Button ("GUIController.EnableScoreMenu_Button", shop);

		gui.backgroundRoot = SceneKit.Panel ("Background", ui);
		Transform bar = (gui.topBarRoot = SceneKit.Panel ("TopBar", ui)).transform;
		gui.topBarButton = SceneKit.Button ("GUIController.EnableShop_Button", bar).gameObject;
		gui.topBar_Purchase = SceneKit.Obj ("TopBarPurchase", bar);
		gui.coinsLabel_Purchases = SceneKit.Label ("TopBarCoinsPurchase", gui.topBar_Purchase.transform);
		gui.topBar_No_Purchase = SceneKit.Obj ("TopBarNoPurchase", bar);
		gui.coinsLabel_No_Purchases = SceneKit.Label ("TopBarCoins", gui.topBar_No_Purchase.transform);
		SceneKit.Placeholders (gui);
		ui.position = new Vector3 (0, 10000, 0);
	}

	/// <summary>
	/// A car prefab. Rotated 90 degrees about y so its forward is +x: children sit at local positions
	/// with z along the track (colliders' boxes are world-axis, so their sizes are given in x, y, z).
	/// </summary>
	static GameObject Car (string name, bool bike, float torque, float reverse, float brake, float air, float maxSpeed, GameObject ragdoll)
	{
		return Host.Prefab (name, root => {
			root.tag = "Player";
			root.transform.rotation = Quaternion.Euler (0, 90, 0);
			CarController car = root.AddComponent<CarController> ();
			Rigidbody rb = root.GetComponent<Rigidbody> ();
			rb.mass = 10;
			rb.drag = 0.1f;   // what slows a coasting car (the wheels have no rolling friction here)
			rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			BoxCollider hull = root.AddComponent<BoxCollider> ();
			hull.center = new Vector3 (0, 0.5f, 0);
			hull.size = new Vector3 (2.4f, 1, 1);
			car.vehicleTypeDrive = bike ? CarController.vehicleType.twoWheels : CarController.vehicleType.fourWheels;
			car.carWheelDrive = bike ? CarController.wheelDrive.back : CarController.wheelDrive.total;
			car.speedType = CarController.SpeedType.KPH;
			car.maxSpeed = maxSpeed;
			car.maxTorqueAccelerate = torque;
			car.maxTorqueDecelerate = reverse;
			car.maxTorqueBreak = brake;
			car.torqueOnAir = air;
			car.suspension = 0.3f;
			car.wheelReturnSpeed = 5;
			car.maxFuel = 30;
			car.timeSubFuelIdle = 2;
			car.timeSubFuelMoving = 1;
			car.thresholLowLevelFuel = 40;
			car.reacTimeAccel = car.reacTimeBreak = 2;
			car.divGravity = 10;
			car.centerOfMass = SceneKit.Obj ("CenterOfMass", root.transform, 0, -0.2f, 0).transform;
			float half = bike ? 0.9f : 1.1f, side = bike ? 0 : 0.6f;
			car.BRWheel = Wheel (root.transform, "BRWheel", side, -half);
			car.FRWheel = Wheel (root.transform, "FRWheel", side, half);
			if (!bike)
			{
				car.BLWheel = Wheel (root.transform, "BLWheel", -side, -half);
				car.FLWheel = Wheel (root.transform, "FLWheel", -side, half);
			}
			GameObject body = Box ("Body", root.transform, 0, 0, 0, new Vector3 (2.4f, 1.6f, 1), true);
			body.tag = "BodyCar";
			body.GetComponent<BoxCollider> ().center = new Vector3 (0, 0.6f, 0);
			Hit ("Front", root.transform, CollisionDetection.Colliders.Front, 0, 0.4f, 1.3f, new Vector3 (0.4f, 0.8f, 1));
			Hit ("Back", root.transform, CollisionDetection.Colliders.Back, 0, 0.4f, -1.3f, new Vector3 (0.4f, 0.8f, 1));
			Hit ("Top", root.transform, CollisionDetection.Colliders.Top, 0, 1.5f, 0, new Vector3 (1.6f, 0.3f, 1));
			car.Pilot = SceneKit.Obj ("Pilot", root.transform, 0, 0.8f, 0);
			car.Pilot.AddComponent<AnimatorController> ();
			car.anim = car.Pilot.GetComponent<Animator> ();
			car.Ragdoll = ragdoll;
			GameObject siren = SceneKit.Obj ("Siren", root.transform, 0, 1.2f, 0);
			AudioSource sirenSound = siren.AddComponent<AudioSource> ();
			sirenSound.clip = SceneKit.Clip ("siren", 2);
			sirenSound.loop = true;
			PoliceHooter hooter = siren.AddComponent<PoliceHooter> ();
			hooter.blueLight = SceneKit.Obj ("BlueLight", siren.transform, 0.3f, 0, 0);
			hooter.blueLight.AddComponent<LensFlare> ();
			hooter.redLight = SceneKit.Obj ("RedLight", siren.transform, -0.3f, 0, 0);
			hooter.redLight.AddComponent<LensFlare> ();

			HealthController health = root.GetComponent<HealthController> ();
			health.initLifePoints = 30;
			SoundController sound = root.GetComponent<SoundController> ();
			sound.idlePitch = 0.8f;
			sound.accPitch = 1.4f;
			sound.reverPitch = 1.1f;
			sound.brakePitch = 0.9f;
			sound.accPitchSpeed = sound.idlePitchSpeed = sound.brakingPitchSpeed = sound.reversePitchSpeed = 2;
			sound.engineVolume = sound.explodeVolume = sound.hitVolume = sound.groundVolume = 1;
			SceneKit.Placeholders (sound);
			ParticleSystemController fx = root.GetComponent<ParticleSystemController> ();
			fx.velMinParticle = 1;
			fx.wheelsParticles = new[] { Particles ("BackWheelDust", root.transform, 1, false), Particles ("FrontWheelDust", root.transform, 1, false) };
			fx.nitroSparks = new[] { Particles ("NitroSparks", root.transform, 0.5f, false) };
			fx.nitroSparks [0].gameObject.SetActive (false);
			fx.nitroSmoke = new[] { Particles ("NitroSmoke", root.transform, 1, false) };
			fx.explodeParticles = Particles ("Explosion", root.transform, 2, true);
			fx.accelerationParticles = Particles ("AccelerationSmoke", root.transform, 1, false);
			fx.onLowFuelParticles = Particles ("LowFuelSmoke", root.transform, 1, false);
		});
	}

	/// <summary>A wheel: the WheelCollider on its own child of the car (so it moves the car's body), and the
	/// wheel that follows it, with the kinematic Rigidbody and the collider it falls with when the car explodes.</summary>
	static WheelController Wheel (Transform car, string name, float x, float z)
	{
		WheelCollider collider = SceneKit.Obj (name + "Collider", car, x, -0.2f, z).AddComponent<WheelCollider> ();
		collider.radius = 0.4f;
		collider.suspensionDistance = 0.2f;
		GameObject wheel = SceneKit.Obj (name, car, x, -0.2f, z);
		Rigidbody rb = wheel.AddComponent<Rigidbody> ();
		rb.isKinematic = true;
		rb.useGravity = false;
		SphereCollider mesh = wheel.AddComponent<SphereCollider> ();
		mesh.radius = 0.4f;
		mesh.enabled = false;
		WheelController w = wheel.AddComponent<WheelController> ();
		w.wheelColl = collider;
		return w;
	}

	static void Hit (string name, Transform car, CollisionDetection.Colliders which, float x, float y, float z, Vector3 size)
	{
		CollisionDetection hit = Box (name, car, x, y, z, size, true).AddComponent<CollisionDetection> ();
		hit.thisCollider = which;
		hit.timeBetweenHits = 1;
		hit.hitParticleSystem = Particles ("HitParticles", hit.transform, 0.5f, true);
		hit.hitParticleSystem.gameObject.SetActive (false);
	}

	/// <summary>
	/// A road module at the origin (the pattern system places it): the road box (top at 0), the line whose
	/// last knot is the end (drop lower), and its items: coin groups, a fuel pack and a nitro (shown by
	/// the pattern system), enemies, a destructible crate, the back road; the start module has a row of
	/// coins of its own and the special one the next-level trigger, a camera area and a loft layer.
	/// Coins and the fuel pack lie in the last third, past where a car that jumped off a higher
	/// module lands.
	/// </summary>
	static Transform Road (Transform pool, string name, Module.TypeOfModules type, int level, float length, float drop, int enemies, bool crate)
	{
		GameObject m = SceneKit.Obj (name, pool);
		Module mod = m.AddComponent<Module> ();
		mod.typeOfModule = type;
		mod.moduleLevel = (Module.ModuleLevel)level;
		MeshCollider road = m.GetComponent<MeshCollider> ();
		road.center = new Vector3 (length / 2, -1, 0);
		road.size = new Vector3 (length, 2, 10);
		RoadType rt = m.GetComponent<RoadType> ();
		// Level 3 roads twist and push the car on a little (forces by road type: none, normal, twist).
		rt.roadType = level == 2 ? RoadType.Types.twist : RoadType.Types.normal;
		rt.forces = new[] { 0, 0, 10 };
		Line ("Line", m.transform, Vector3.zero, new Vector3 (length, 0, 0), new Vector3 (length, -drop, 0));
		mod.barricadePos = SceneKit.Obj ("BarricadePos", m.transform).transform;
		if (type == Module.TypeOfModules.Start)
		{
			for (int i = 0; i < 5; i++)
				MakeCoin (m.transform, 15 + 2 * i, 1);
			return m.transform;
		}
		for (int g = 0; g < 3; g++)
		{
			GameObject group = SceneKit.Obj ("Coins" + g, m.transform);
			group.AddComponent<ItemGroup> ();
			for (int i = 0; i < 3; i++)
			{
				Coin coin = MakeCoin (group.transform, length - 20 + 6 * g + 1.5f * i, 1);
				coin.coinType = (Coin.CoinType)g;
				coin.value = new[] { 1, 2, 5 } [g];
			}
			group.SetActive (false);
		}
		Pickup<FuelPack> ("FuelPack", m.transform, length - 4, 1);
		Nitro nitro = Pickup<Nitro> ("Nitro", m.transform, length - 26, 1);
		nitro.timeDuration = 2;
		nitro.nitroXForce = 2;
		for (int e = 0; e < enemies; e++)
			Box ("Enemy", m.transform, 20 + 12 * e, 0.6f, 0, new Vector3 (1, 1.2f, 2), true).tag = "Enemy";
		if (crate)
		{
			GameObject c = Box ("Crate", m.transform, 8, 0.5f, 0, Vector3.one, true);
			Rigidbody rb = c.AddComponent<Rigidbody> ();
			rb.useGravity = false;
			rb.drag = 0.5f;
			DestructibleItem d = c.AddComponent<DestructibleItem> ();
			d.XForce = 60;
			d.ZForce = 20;
			d.minClamp = 2;
			d.maxClamp = 20;
			d.hitSound = SceneKit.Clip ("crate", 0.5f);
		}
		GameObject back = SceneKit.Obj ("Back", m.transform, 0, 0, 30);
		back.tag = "Back";
		back.AddComponent<BackModule> ();
		Line ("BackLine", back.transform, Vector3.zero, new Vector3 (length, -drop, 0));
		if (type == Module.TypeOfModules.Special)
		{
			ModuleTrigger next = Box ("ModuleTrigger", m.transform, 10, 2, 0, new Vector3 (20, 6, 10), true).AddComponent<ModuleTrigger> ();
			next.enterTriggerClip = SceneKit.Clip ("nextLevel", 1);
			next.pSystem = Particles ("Fireworks", next.transform, 2, true);
			Box ("SpecialArea", m.transform, length / 2, 5, -10, new Vector3 (length + 20, 40, 30), true).AddComponent<SpecialArea> ().camPosition = new Vector3 (0, 6, -25);
			Box ("SpecialLevelTrigger", m.transform, length / 2, 2, 0, new Vector3 (2, 6, 10), true).AddComponent<SpeciaLevelTrigger> ().layer
				= SceneKit.Obj ("LoftLayer", m.transform).AddComponent<MegaLoftLayerSimple> ();
		}
		return m.transform;
	}

	static Coin MakeCoin (Transform parent, float x, float y)
	{
		Coin c = Pickup<Coin> ("Coin", parent, x, y);
		c.value = 1;
		c.coinValueText = coinText;
		return c;
	}

	static T Pickup<T> (string name, Transform parent, float x, float y) where T : PickableItem
	{
		GameObject g = Box (name, parent, x, y, 0, Vector3.one, true);
		g.AddComponent<MeshRenderer> ();
		T item = g.AddComponent<T> ();
		item.soundClip = pickSound;
		return item;
	}

	static UILabel Stunt (string name, Transform parent, string text, System.Action hide)
	{
		UILabel label = SceneKit.Label (name, parent, text);
		TweenScale grow = label.gameObject.AddComponent<TweenScale> ();
		grow.from = Vector3.one * 0.5f;
		grow.duration = 1.5f;
		grow.enabled = false;
		if (hide != null)
		{
			OnTweenFinished done = label.gameObject.AddComponent<OnTweenFinished> ();
			done.tween = grow;
			done.call = hide;
		}
		label.gameObject.SetActive (false);
		return label;
	}

	static UISprite Hidden (UISprite sprite)
	{
		sprite.gameObject.SetActive (false);
		return sprite;
	}

	static ParticleSystem Particles (string name, Transform parent, float duration, bool emitting)
	{
		ParticleSystem p = SceneKit.Obj (name, parent).AddComponent<ParticleSystem> ();
		p.duration = duration;
		p.enableEmission = emitting;
		return p;
	}

	static MegaShapeLine Line (string name, Transform parent, params Vector3[] knots)
	{
		MegaShapeLine line = SceneKit.Obj (name, parent).AddComponent<MegaShapeLine> ();
		MegaSpline spline = new MegaSpline ();
		foreach (Vector3 k in knots)
			spline.knots.Add (new MegaKnot (k));
		line.splines.Add (spline);
		return line;
	}

	static GameObject Box (string name, Transform parent, float x, float y, float z, Vector3 size, bool trigger)
	{
		GameObject g = SceneKit.Obj (name, parent, x, y, z);
		BoxCollider box = g.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
		return g;
	}

	/// <summary>The level's part of the host's show: state, car, fuel, life, score and the run's coins.</summary>
	static void Show (StringBuilder s)
	{
		SingletonManager sm = SingletonManager.Instance;
		if (Host.SceneName != "Level" || !sm.levelController || !sm.carController)
			return;
		CarController car = sm.carController;
		s.AppendLine ("state: " + sm.levelController.currentLevelState + (Time.timeScale == 0 ? " (paused)" : ""));
		s.AppendLine ("car: x " + F (car.transform.position.x) + ", y " + F (car.transform.position.y) + ", speed " + F (car.myRB ? car.myRB.velocity.magnitude : 0)
			+ " m/s, " + car.carState + ", " + car.currentWheelsPlace + (car.HasNitro ? ", nitro" : ""));
		StringBuilder fuel = new StringBuilder ("fuel: " + car.CurrentFuel.ToString (CultureInfo.InvariantCulture) + " of " + car.maxFuel.ToString (CultureInfo.InvariantCulture));
		if (sm.guiController && sm.guiController.fuelIcon.GetComponent<TweenScale> ().enabled)
			fuel.Append (", low: fuel icon pulsing");
		if (sm.particleSystemController && sm.particleSystemController.onLowFuelParticles.enableEmission)
			fuel.Append (", smoke");
		if (car.GetComponentInChildren<PoliceHooter> ().enabled)
			fuel.Append (", siren");
		foreach (FuelPack pack in Object.FindObjectsOfType<FuelPack> ())
			if (pack.transform.position.x > car.transform.position.x)
				fuel.Append (", a fuel pack ahead at x " + F (pack.transform.position.x));
		s.AppendLine (fuel.ToString ());
		s.AppendLine ("life: " + (sm.healthController ? sm.healthController.CurrentLifePoints.ToString () : "-"));
		s.AppendLine ("score: " + (sm.scoreController ? sm.scoreController.Score.ToString () : "-") + ", best " + sm.BestScore);
		s.AppendLine ("coins this run: " + sm.levelController.Coins);
	}

	static string F (float v)
	{
		return v.ToString ("0.0", CultureInfo.InvariantCulture);
	}
}

/// <summary>
/// NGUI's "On Finished" binding of a tween, as the scene's inspector sets it: calls the bound
/// method when the tween stops (here the stunt labels hide themselves once their tween has run).
/// </summary>
public class OnTweenFinished : MonoBehaviour
{
	public UITweener tween;
	public System.Action call;
	bool running;

	void Update ()
	{
		if (running && !tween.enabled)
			call ();
		running = tween.enabled;
	}
}
