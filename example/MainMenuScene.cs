using UnityEngine;

/// <summary>
/// The MainMenu scene (build index 0) as the Unity editor would have saved it: the objects kept
/// across scenes (made only when missing), the main camera with MainMenuCam and a viewport camera,
/// the four cars on show with their camera positions, the purchase managers, the NGUI panels
/// (main, options, shop, background, top bar) with their buttons, MainMenuManager with its engine
/// sounds, the touch and swipe controls, the fade, and the menu's dressing.
/// Every number here (positions, durations, prices, pack sizes, rewards) is a placeholder chosen
/// for the stand-in, not the original scene's value.
/// </summary>
public static class MainMenuScene
{
	public const int Cars = 4;
	const float CarSpacing = 10f;   // placeholder: metres between the cars on show

	public static void Build ()
	{
		KeptObjects ();

		// The main camera starts at the first car (MainMenuCam); MainMenuManager glides it.
		GameObject camera = SceneKit.Obj ("Main Camera", null, 0, 6, -20);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		Transform[] cameraPositions = new Transform[Cars];
		for (int i = 0; i < Cars; i++)
		{
			cameraPositions [i] = SceneKit.Obj ("CameraPosition" + i, null, i * CarSpacing, 2, -8).transform;
			ShowCar ("Car" + i, i * CarSpacing);
		}
		camera.AddComponent<MainMenuCam> ().cameraPositions = cameraPositions;

		CarsPurchasesManager carPurchases = SceneKit.Add<CarsPurchasesManager> ("CarPurchasesManager");
		SceneKit.Placeholders (carPurchases);

		// NGUI: the panels under one root.
		Transform ui = SceneKit.Obj ("UI Root").transform;
		GameObject main = SceneKit.Panel ("MainMenuRoot", ui);
		GameObject options = SceneKit.Panel ("OptionsMenuRoot", ui);
		GameObject shop = SceneKit.Panel ("ShopMenuRoot", ui);
		GameObject background = SceneKit.Panel ("BackgroundRoot", ui);
		GameObject topBar = SceneKit.Panel ("TopBarRoot", ui);

		MainMenuManager menu = SceneKit.Add<MainMenuManager> ("MainMenuManager", ui);
		menu.mainMenuRoot = main;
		menu.optionsMenuRoot = options;
		menu.shopMenuRoot = shop;
		menu.backgroundRoot = background;
		menu.topBarRoot = topBar;
		menu.cameraPositions = cameraPositions;

		// Engine sounds, one per car, faded in by their TweenVolume (placeholder 1 s).
		MainMenuSoundController sound = menu.gameObject.AddComponent<MainMenuSoundController> ();
		sound.engineSources = new AudioSource[Cars];
		for (int i = 0; i < Cars; i++)
		{
			AudioSource source = SceneKit.Add<AudioSource> ("Car" + i + "Engine", menu.transform);
			source.clip = SceneKit.Clip ("Engine" + i, 2f);
			source.loop = true;
			source.Play ();
			TweenVolume fade = source.gameObject.AddComponent<TweenVolume> ();
			fade.enabled = false;
			sound.engineSources [i] = source;
		}
		SceneKit.Placeholders (sound);

		// Main panel: play (buy when locked), the arrows, tap areas, social buttons, unlock all, options.
		menu.playButton = SceneKit.Button ("MainMenuManager.LoadSelectLevelMenu", main.transform);
		menu.playArrow = SceneKit.Sprite ("PlayArrow", menu.playButton.transform).gameObject;
		menu.carPrice = SceneKit.Label ("CarPrice", menu.playButton.transform);
		menu.leftArrow = SceneKit.Button ("MainMenuManager.PreviusCar", main.transform);
		menu.rigthArrow = SceneKit.Button ("MainMenuManager.NextCar", main.transform);
		GameObject touch = SceneKit.Obj ("TouchControls", main.transform);
		touch.AddComponent<TouchController> ().rayCamera = camera.GetComponent<Camera> ();
		touch.AddComponent<SwipeController> ();
		SceneKit.Button ("TouchController.NextCar", touch.transform);       // left half of the screen
		SceneKit.Button ("TouchController.PreviousCar", touch.transform);   // right half
		menu.facebookButton = SceneKit.Button ("MainMenuManager.OnClickFacebookButton", main.transform).gameObject;
		menu.twitterButton = SceneKit.Button ("MainMenuManager.OnClickTwitterButton", main.transform).gameObject;
		menu.googlePlusButton = SceneKit.Button ("MainMenuManager.OnClickGoogleButton", main.transform).gameObject;
		menu.unlockAllButton = SceneKit.Button ("MainMenuManager.UnlockAllCars", main.transform);
		menu.unlockLabel = SceneKit.Sprite ("UnlockLabel", menu.unlockAllButton.transform);
		menu.optionsButton = SceneKit.Button ("MainMenuManager.EnableOptions_Button", main.transform).GetComponent<UISprite> ();

		// The viewport camera shows its part of the screen while the main panel is up.
		UIViewport viewport = SceneKit.Add<UIViewport> ("ViewportCamera");
		viewport.sourceCamera = camera.GetComponent<Camera> ();
		viewport.topLeft = SceneKit.Obj ("ViewportTopLeft", main.transform, -4, 6, 0).transform;
		viewport.bottomRight = SceneKit.Obj ("ViewportBottomRight", main.transform, 4, 0, 0).transform;

		// Options panel: sound, feedback, rate, restore, more games, leaderboards, home.
		UIButton soundButton = SceneKit.Button ("MainMenuManager.SwitchSound", options.transform);
		menu.soundOn = SceneKit.Sprite ("SoundOn", soundButton.transform).gameObject;
		SceneKit.Label ("SoundState", menu.soundOn.transform, "ON");
		menu.soundOff = SceneKit.Sprite ("SoundOff", soundButton.transform).gameObject;
		SceneKit.Label ("SoundState", menu.soundOff.transform, "OFF");
		SceneKit.Button ("MainMenuManager.SendFeedback", options.transform);
		SceneKit.Button ("MainMenuManager.RateUs", options.transform);
		menu.restoreButton = SceneKit.Button ("MainMenuManager.Restore", options.transform).gameObject;
		SceneKit.Button ("MainMenuManager.ShowMoreGames", options.transform);
		SceneKit.Button ("MainMenuManager.ShowLeaderboards", options.transform);
		menu.homeButton = SceneKit.Button ("MainMenuManager.EnableMainMenu_Button", options.transform).GetComponent<UISprite> ();

		// Shop panel: the coin packs, x2, free coins, back.
		CoinPurchasesManager coins = CoinShop (shop.transform, menu.gameObject);
		UIButton x2 = SceneKit.Button ("CoinPurchasesManager.BuyX2Coins", shop.transform);
		coins.X2.price = 1.99f;
		coins.X2.numItems = 2;
		coins.X2.priceLabel = SceneKit.Label ("X2Price", x2.transform);
		coins.X2.numItemsLabel = SceneKit.Label ("X2Coins", x2.transform);
		SceneKit.Button ("CoinPurchasesManager.PurchaseFreeCoins", shop.transform);
		SceneKit.Button ("MainMenuManager.EnableMainMenu_Button", shop.transform);
		SceneKit.Add<UITexture> ("ShopBackground", background.transform);

		// Top bar: coins (the Android and the iOS label each under its own holder), the shop button.
		menu.coinsLabelAndroid = SceneKit.Label ("Coins", SceneKit.Obj ("CoinsAndroid", topBar.transform).transform);
		menu.coinsLabeliOS = SceneKit.Label ("CoinsIOS", SceneKit.Obj ("CoinsIOSHolder", topBar.transform).transform);
		menu.topBarButton = SceneKit.Button ("MainMenuManager.EnableShop_Button", topBar.transform).gameObject;
		menu.topBar_Purchase = SceneKit.Sprite ("TopBarPurchase", topBar.transform).gameObject;
		menu.topBar_No_Purchase = SceneKit.Sprite ("TopBarNoPurchase", topBar.transform).gameObject;
		SceneKit.Placeholders (menu);   // unlockAll

		ScreenFade (0.5f);

		// Dressing: a logo texture chosen by screen ratio, the light, a burning-out truck, props, debug.
		GUITextureResolution logo = SceneKit.Add<UITexture> ("Logo", main.transform).gameObject.AddComponent<GUITextureResolution> ();
		SceneKit.Placeholders (logo);
		Light sun = SceneKit.Add<Light> ("Directional Light");
		sun.shadows = LightShadows.Soft;
		sun.gameObject.AddComponent<ShadowsDeactivatorByDevice> ();
		BurnWheel burn = SceneKit.Obj ("BurnoutTruck", null, 15, 0, 12).AddComponent<BurnWheel> ();
		burn.wheels = Wheels (burn.transform, "RearWheel", 2);
		burn.rotationDegress = 20f;
		burn.rotationSpeed = 2f;
		OscillateInAxis searchLight = SceneKit.Obj ("SearchLight", null, 5, 8, 15).AddComponent<OscillateInAxis> ();
		searchLight.Frequency = 1f;
		searchLight.Angle = 60f;
		OscillateInPosition balloon = SceneKit.Obj ("Balloon", null, 25, 10, 20).AddComponent<OscillateInPosition> ();
		balloon.Frequency = 0.5f;
		balloon.Amplitude = 2f;
		SceneKit.Obj ("DebugResetPrefs", ui).AddComponent<DebugResetPrefs> ();
	}

	/// <summary>
	/// The objects kept across scenes, made when missing (the first load of the menu): the audio
	/// manager with the music, the app's event handler and the upgrade tables.
	/// </summary>
	public static void KeptObjects ()
	{
		if (SingletonManager.Instance.audioManager == null)
			SceneKit.Add<AudioManager> ("AudioManager").musicClip = SceneKit.Clip ("MenuMusic", 90f);
		if (Object.FindObjectOfType<AppEventHandler> () == null)
			SceneKit.Add<AppEventHandler> ("AppEventHandler");
		if (SingletonManager.Instance.upgradeController == null)
		{
			// Placeholder tables: 8 prices (the price of going from level n to n + 1), 9 levels of
			// increments (level 0 adds nothing), no premium level so that level 8 is bought with coins.
			UpgradeController upgrades = SceneKit.Add<UpgradeController> ("UpgradeController");
			upgrades.prices = new int[] { 10, 20, 30, 40, 50, 60, 70, 80 };
			upgrades.premiumCoinsUpgrade = 0;
			upgrades.upgrades = new Upgrade[9];
			for (int i = 0; i < 9; i++)
				upgrades.upgrades [i] = new Upgrade {
					maxFuel = 10f * i,
					TimeSubFuelIdle = 0.05f * i,
					TimeSubFuelMoving = 0.02f * i,
					torqueOnAir = 5f * i,
					suspension = 0.01f * i,
					centerOfMassDisp = new Vector3 (0f, -0.02f * i, 0f),
					maxTorqueAccelerate = 20f * i,
					maxTorqueDecelerate = 10f * i,
					maxTorqueBreak = 20f * i
				};
		}
	}

	/// <summary>
	/// The coin shop's manager with its three packs (buttons and labels under the shop panel) and
	/// the object whose SetCoins refreshes the coins shown. Placeholder prices, sizes and rewards.
	/// </summary>
	public static CoinPurchasesManager CoinShop (Transform shop, GameObject gui)
	{
		CoinPurchasesManager coins = SceneKit.Add<CoinPurchasesManager> ("CoinPurchasesManager");
		string[] buy = { "BuyFirstPackCoins", "BuySecondPackCoins", "BuyThirdPackCoins" };
		float[] prices = { 0.99f, 2.99f, 4.99f };
		int[] sizes = { 500, 2000, 5000 };
		coins.coins = new ItemPurchase[3];
		for (int i = 0; i < 3; i++)
		{
			UIButton button = SceneKit.Button ("CoinPurchasesManager." + buy [i], shop);
			coins.coins [i] = new ItemPurchase {
				price = prices [i],
				numItems = sizes [i],
				priceLabel = SceneKit.Label ("Pack" + (i + 1) + "Price", button.transform),
				numItemsLabel = SceneKit.Label ("Pack" + (i + 1) + "Coins", button.transform)
			};
		}
		coins.freeCoins = 200;
		coins.socialCoins = 200;
		coins.GUISceneController = gui;
		SceneKit.Placeholders (coins);   // purchaseSound
		return coins;
	}

	/// <summary>The fade over the screen, fading in at the start (placeholder duration in seconds).</summary>
	public static ScreenFadeInOut ScreenFade (float duration)
	{
		ScreenFadeInOut fade = SceneKit.Add<ScreenFadeInOut> ("ScreenFadeInOut");
		fade.StartFadingIn = true;
		fade.PlayOnAwake = true;
		fade.FadeInDuration = duration;
		fade.FadeOutDuration = duration;
		SceneKit.Placeholders (fade);
		return fade;
	}

	/// <summary>A car on its turntable: turning at random, with wheel smoke, steering front wheels, spinning rear wheels.</summary>
	static void ShowCar (string name, float x)
	{
		RandomRotation car = SceneKit.Obj (name, null, x, 0, 0).AddComponent<RandomRotation> ();
		car.frontWheels = Wheels (car.transform, "FrontWheel", 2);
		car.rearWheels = Wheels (car.transform, "RearWheel", 2);
		car.rotationDegreesPerSecond = 90;
		SceneKit.Placeholders (car);   // wheelSmokeLeft, wheelSmokeRight
	}

	static Transform[] Wheels (Transform car, string name, int count)
	{
		Transform[] wheels = new Transform[count];
		for (int i = 0; i < count; i++)
			wheels [i] = SceneKit.Obj (name + i, car).transform;
		return wheels;
	}
}
